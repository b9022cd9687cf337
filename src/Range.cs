using UnityEngine;

/// <summary>
/// Enemy that throws snowballs. When free, it targets the possessed enemy inside lookRange, or else
/// the player. When controlled, it moves by keyboard and aims at the mouse.
/// </summary>
public class Range : MonoBehaviour
{
    // Wwise Event for attack
    [SerializeField] private AK.Wwise.Event attack;

   // movement things
    private GameObject possessed;
    private GameObject player;
    public float speed;

    // shooting
    public float lookRange;
    public float cooldowntime;
    private float lastShootTime;
    public GameObject weapon;
    public GameObject prefab_Snowball;
    public float snowballSpeed;

    // Movement (boolean if you possessed it)
    public bool controlled;

    // moving stuff
    private Rigidbody2D rb;
    private Vector2 moveVec;
    public Animator anim;

    // abillity
    public Animator weaponAnim;


    // flipping the sprite
    private SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.FindWithTag("Player");
        possessed = GameObject.FindWithTag("Possessed");
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // get Player
        player = GameObject.FindWithTag("Player");
        // Fetched again each frame because the "Possessed" tag moves to whatever a PossesBall last
        // hit. It is null while nothing is possessed.
        possessed = GameObject.FindWithTag("Possessed");

        // animator 
        anim.SetFloat("Vertical", moveVec.y);
        // flipping the sprite for the two directions West and East
        if (moveVec.x < 0)
        {
            sprite.flipX = true;
        }
        else if (moveVec.x > 0)
        {
            sprite.flipX = false;
        }

        // shooting cooldown
        if (lastShootTime < cooldowntime)
        {
            // Counts up until it reaches cooldowntime. A shot needs it strictly greater, and
            // firing resets it to zero.
            lastShootTime += Time.deltaTime;
        }

        // if the enemy is not possessed
        if (!controlled)
        {
            // Aims with last frame's moveVec, because moveVec is only updated below.
            weapon.transform.up = moveVec;
            if (possessed != null && Vector2.Distance(transform.position, possessed.transform.position) < lookRange)
            {
                moveVec = (possessed.transform.position - transform.position).normalized;
                // Within 10 units velocity is no longer set and the enemy only shoots. Beyond that
                // it closes in.
                if (Vector2.Distance(transform.position, possessed.transform.position) < 10)
                {
                    if (lastShootTime > cooldowntime)
                    {
                        Attack(possessed.transform.position);
                        lastShootTime = 0;
                        return;
                    }
                }else
                {
                    // Scaled by the fixed time step, so speed must be large. For example, speed 300
                    // at a 0.02 s step gives 6 units per second.
                    rb.velocity = moveVec * speed * Time.fixedDeltaTime;
                }

            }
            else
            {

                // With no possessed target in range, the player is chased instead.
                moveVec = (player.transform.position - transform.position).normalized;
                if (Vector2.Distance(transform.position, player.transform.position) < 10)
                {
                    if (lastShootTime > cooldowntime)
                    {
                        Attack(player.transform.position);
                        lastShootTime = 0;
                        return;
                    }
                }
                else
                {
                    rb.velocity = moveVec * speed * Time.fixedDeltaTime;
                }
            }
        }
        else if (controlled)
        {
            Vector3 worldMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // ScreenToWorldPoint leaves z at the camera's depth, and this shift brings it to 0.
            // That keeps the aim direction flat in the 2D plane.
            worldMousePosition -= Vector3.forward * Camera.main.transform.position.z;
            moveVec = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

            // The extra factor 10 makes controlled movement ten times the chase speed. For
            // example, speed 300 at a 0.02 s step gives 60 units per second.
            rb.velocity = moveVec * speed * Time.fixedDeltaTime * 10;
            weapon.transform.up = worldMousePosition - transform.position;
           if (lastShootTime > cooldowntime && Input.GetMouseButtonDown(0))
                    {
                        lastShootTime = 0;
                        // From the first controlled shot on, the cooldown is 1 second whatever the
                        // inspector value was.
                        cooldowntime = 1f;
                        Attack(worldMousePosition);
                    }
            }
        
    }

    private void Attack(Vector3 target)
    {
        attack.Post(gameObject);
        if (weaponAnim != null)
        {
            weaponAnim.SetTrigger("Attack");
        }
        Vector2 attackDir = (target - transform.position).normalized;
        // Spawns two units out along the aim so the snowball starts clear of the thrower. A
        // Snowball is destroyed on any collision.
        GameObject snowball = Instantiate(prefab_Snowball, transform.position + new Vector3(attackDir.x, attackDir.y, 0) + new Vector3(attackDir.x, attackDir.y, 0), Quaternion.identity);
        snowball.GetComponent<Rigidbody2D>().velocity = attackDir * snowballSpeed;
    }

    /// <summary>
    /// A MindProjectile hit hands control to this enemy. It also stops the player's movement and
    /// animation, since PlayerController skips input while controlling.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "MindProjectile")
        {
            controlled = true;
            player.GetComponent<PlayerController>().controlling = true;
            player.GetComponent<PlayerController>().rb.velocity = Vector2.zero;
            player.GetComponent<PlayerController>().anim.SetFloat("Horizontal", 0f);
            player.GetComponent<PlayerController>().anim.SetFloat("Vertical", 0f);
        }
    }
}
