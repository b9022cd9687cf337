/*
 * Runs a suicide enemy built like BasicEnemy. It chases the possessed unit within lookRange, or
 * else the player, and attacks inside 2 units, or it is steered by the player after a
 * MindProjectile hit. Attack spawns the particle, posts the Wwise event, calls WeaponAttack and
 * then sets its own hp to -1.
 */
using UnityEngine;

public class Bomber : MonoBehaviour
{
    [SerializeField] private AK.Wwise.Event attack;

    public GameObject particle;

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
        possessed = GameObject.FindWithTag("Possessed");
        anim.SetFloat("Horizontal", moveVec.x);

        // Facing is the reverse of BasicEnemy: flipX is set when moving right and cleared when
        // moving left.
        if (moveVec.x < 0)
        {
            sprite.flipX = false;
        }
        else if (moveVec.x > 0)
        {
            sprite.flipX = true;
        }

        // lastAttackTime stops growing once it reaches cooldowntime; an AI attack or a click needs
        // it strictly greater.
        if (lastAttackTime < cooldowntime)
        {
            lastAttackTime += Time.deltaTime;
        }
        if (controlled == false)
        {

            Weapon.transform.up = moveVec;
            if (possessed != null)
            {
                // Outside lookRange of the possessed unit, velocity is left as it was.
                if (Vector2.Distance(this.transform.position, possessed.transform.position) < lookRange)
                {
                    if (Vector2.Distance(this.transform.position, possessed.transform.position)<2)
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
                        rb.velocity = moveVec * speed * Time.fixedDeltaTime;
                    }
                    
                }

            }
            else
            {
                if (Vector2.Distance(this.transform.position, player.transform.position)< 2)
                {
                    if (lastAttackTime > cooldowntime)
                    {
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
            // Controlled movement uses a factor of 10 over the AI's chase speed.
            rb.velocity = moveVec * speed * Time.fixedDeltaTime * 10;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Brings the mouse point from the camera's plane to z = 0 before aiming the weapon at
            // it.
            mousePos -= Vector3.forward * Camera.main.transform.position.z;
            Weapon.transform.up = mousePos - transform.position;


            if (lastAttackTime > cooldowntime && Input.GetMouseButtonDown(0))
            {
                lastAttackTime = 0;
                Attack();
            }
        }

    }
    void Attack()
    {
        Instantiate(particle, transform.position, Quaternion.identity);
        attack.Post(gameObject);

        // WeaponAttack runs once per collider found within radius 2, so three colliders in range
        // mean three calls; the colliders themselves are not otherwise used.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 2);
        foreach (var hit in hitColliders)
        {
            Weapon.GetComponent<Weapon>().WeaponAttack();

        }
        // Ends the attack by writing -1 into this object's own hp.
        this.GetComponent<HP>().hp = -1;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "MindProjectile")
        {
            controlled = true;
            // The Possessed tag is what CameraScript and the enemies' lookups search for, so this
            // bomber becomes the followed and targeted unit.
            tag = "Possessed";
            player.GetComponent<PlayerController>().controlling = true;
            player.GetComponent<PlayerController>().rb.velocity = Vector2.zero;
            player.GetComponent<PlayerController>().anim.SetFloat("Horizontal", 0);
            player.GetComponent<PlayerController>().anim.SetFloat("Vertical", 0);

        }
    }
}
