/*
 * Runs a melee enemy that either chases and strikes a target by itself or, once a MindProjectile
 * hits it, is steered by the player. Each frame Update refreshes the tagged lookups, sets facing
 * and advances the cooldown. It then takes either the AI branch or the controlled branch, and both
 * end in Attack, which posts the Wwise event and triggers the Weapon. The AI chases a possessed
 * unit within lookRange if one exists, otherwise the player.
 */
using UnityEngine;

public class BasicEnemy : MonoBehaviour
{
    [SerializeField] private AK.Wwise.Event attack;

    GameObject possessed;
    GameObject player;

    public GameObject Weapon;
    public float speed;

    public float lookRange;

    public float cooldowntime;
    float lastAttackTime;
    
    public bool controlled;

    Rigidbody2D rb;
    [HideInInspector]
    public Vector2 moveVec;
    Animator anim;
    private SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {

        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.FindWithTag("Player");
        sprite = GetComponent<SpriteRenderer>();



    }

    // Update is called once per frame
    void Update()
    {
        player = GameObject.FindWithTag("Player");
        // Looked up every frame because a MindProjectile hit can move the Possessed tag to another
        // enemy; null while none is possessed.
        possessed = GameObject.FindWithTag("Possessed");
        anim.SetFloat("Horizontal", moveVec.x);

        if (moveVec.x < 0)
        {
            sprite.flipX = true;
        }
        else if (moveVec.x > 0)
        {
            sprite.flipX = false;
        }

        // The timer grows only until it reaches cooldowntime, and attacks need it strictly above:
        // with cooldowntime 1 and 0.016 s frames it stops at 1.008, which allows the next attack.
        if (lastAttackTime < cooldowntime)
        {
            lastAttackTime += Time.deltaTime;
        }
        if (controlled == false)
        {

            Weapon.transform.up = moveVec;
            if (possessed != null)
            {
                // Beyond lookRange of the possessed unit nothing here sets velocity, so the body
                // keeps whatever velocity it had.
                if (Vector2.Distance(this.transform.position, possessed.transform.position) < lookRange)
                {
                    if (Vector2.Distance(this.transform.position, possessed.transform.position)<1.5)
                    {
                        if (lastAttackTime > cooldowntime)
                        {
                            Attack();
                            lastAttackTime = 0;
                        }
                    }
                    else
                    {
                        moveVec = (possessed.transform.position - this.transform.position).normalized;
                        // Scaled by the fixed time step, so speed does not depend on the frame rate.
                        rb.velocity = moveVec * speed * Time.fixedDeltaTime;
                    }
                    
                }

            }
            else
            {
                if (Vector2.Distance(this.transform.position, player.transform.position)<1.5)
                {
                    if (lastAttackTime > cooldowntime)
                    {
                        // Each attack on the player pins the cooldown to 1 and doubles the
                        // weapon's damage, so the value compounds: 5 becomes 10, then 20.
                        cooldowntime = 1;
                        Weapon.GetComponent<Weapon>().damage = Weapon.GetComponent<Weapon>().damage *2 ;
                        Attack();
                        lastAttackTime = 0;
                    }
                }
                else
                {
                    moveVec = (player.transform.position - this.transform.position).normalized;
                    rb.velocity = moveVec * speed * Time.fixedDeltaTime;
                }

            }

        }
        else if (controlled == true)
        {
            moveVec = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // Player control moves ten times faster than the AI chase: with speed 100 and a fixed
            // step of 0.02, 2 units per second becomes 20.
            rb.velocity = moveVec * speed * Time.fixedDeltaTime * 10;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Subtracting the camera's z moves the mouse point from the camera's plane to z = 0
            // before the weapon is aimed at it.
            mousePos -= Vector3.forward * Camera.main.transform.position.z;
            Weapon.transform.up = mousePos - transform.position;
            if (lastAttackTime > cooldowntime && Input.GetMouseButtonDown(0))
            {
                Weapon.GetComponent<Weapon>().damage = Weapon.GetComponent<Weapon>().damage *2 ;
                lastAttackTime = 0;
                Attack();
            }
        }

    }

    void Attack()
    {
        attack.Post(gameObject);
        Weapon.GetComponent<Weapon>().WeaponAttack();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "MindProjectile")
        {
            controlled = true;
            // The Possessed tag lets CameraScript and the other enemies find this unit; the
            // player's controller is flagged and its motion and animation are stopped.
            tag = "Possessed";
            player.GetComponent<PlayerController>().controlling = true;
            player.GetComponent<PlayerController>().rb.velocity = Vector2.zero;
            player.GetComponent<PlayerController>().anim.SetFloat("Horizontal", 0);
            player.GetComponent<PlayerController>().anim.SetFloat("Vertical", 0);

        }
    }
}
