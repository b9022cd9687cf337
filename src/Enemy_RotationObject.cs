/*
 * Runs an enemy like BasicEnemy whose aim is carried by a separate rotationObject, while attacks
 * go through Weapon. Uncontrolled, it chases the possessed unit within lookRange, or otherwise the
 * player, and attacks within 1.5 units. After a MindProjectile hit, the player moves it and aims
 * it with the mouse. Update also feeds both axes of moveVec to the animator.
 */
using UnityEngine;

public class Enemy_RotationObject : MonoBehaviour
{
    [SerializeField] private AK.Wwise.Event attack;

    GameObject possessed;
    GameObject player;

    public GameObject Weapon;
    public float speed;

    public GameObject rotationObject;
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
        // Only Possessed is looked up each frame; player stays as found in Start.
        possessed = GameObject.FindWithTag("Possessed");
        anim.SetFloat("Vertical", moveVec.y);
        anim.SetFloat("Horizontal", moveVec.x);

        if (moveVec.x < 0)
        {
            sprite.flipX = true;
        }
        else if (moveVec.x > 0)
        {
            sprite.flipX = false;
        }

        // The cooldown counts up and stops at or just past cooldowntime; an attack needs it
        // strictly above.
        if (lastAttackTime < cooldowntime)
        {
            lastAttackTime += Time.deltaTime;
        }
        if (controlled == false)
        {
            // In AI mode the rotation object points along the last chase direction.
            rotationObject.transform.up = moveVec;
            if (possessed != null)
            {
                // Outside lookRange nothing here changes velocity.
                if (Vector2.Distance(this.transform.position, possessed.transform.position) < lookRange)
                {
                    if (Vector2.Distance(this.transform.position, possessed.transform.position)<1.5f)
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
                if (Vector2.Distance(this.transform.position, player.transform.position)<1.5f)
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
            // Controlled speed is 15 times the AI factor: speed 100 at a fixed step of 0.02 gives
            // 30 units per second instead of 2.
            rb.velocity = moveVec * speed * Time.fixedDeltaTime * 15;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos -= Vector3.forward * Camera.main.transform.position.z;
            rotationObject.transform.up = mousePos - transform.position;
            
            if (lastAttackTime > cooldowntime && Input.GetMouseButtonDown(0))
            {
                // Only player-triggered attacks double the damage here, and each one compounds it:
                // 4, then 8, then 16; the cooldown is also pinned to 1.
                cooldowntime = 1;
                Weapon.GetComponent<Weapon>().damage = Weapon.GetComponent<Weapon>().damage *2 ;

                Attack();
                lastAttackTime = 0;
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
            // Unlike the other possessable enemies, it keeps its tag, so CameraScript and the
            // Possessed lookups do not switch to it.
            controlled = true;
            player.GetComponent<PlayerController>().controlling = true;
            player.GetComponent<PlayerController>().rb.velocity = Vector2.zero;
            player.GetComponent<PlayerController>().anim.SetFloat("Horizontal", 0);
            player.GetComponent<PlayerController>().anim.SetFloat("Vertical", 0);

        }
    }
}
