using UnityEngine;

/// <summary>
/// Player movement, ice slow, possess shots and heat damage.
/// </summary>
public class PlayerController : MonoBehaviour
{
    // Wwise Event for steps
    [SerializeField] private AK.Wwise.Event steps;

    //moving   
    [HideInInspector]
    public Rigidbody2D rb;
    public float speed;

    // animator
    [HideInInspector]
    public Animator anim;

    // flipping the sprite
    private SpriteRenderer sprite;

    // slow
    public float heatUpTime;
    private float lastSlowedTime;
    /// <summary>
    /// Multiplies the speed. A value of 0.25 cuts it to a quarter for heatUpTime seconds.
    /// </summary>
    private float slowed = 1;

    // savezone
    public bool savezone = true;

    // shooting
    public float cooldowntime;
    private float lastShootTime;
    public GameObject prefab_Shoot;
    public float shootSpeed;

    // is possessing an enemy
    public bool controlling;
    
    // Start is called before the first frame update
    void Start()
    {
        // load animator
        anim = GetComponent<Animator>();
        //movment logic
        rb = GetComponent<Rigidbody2D>();
        // load sprite
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // standing still
        rb.velocity = Vector2.zero;

        // Velocity was zeroed above, so the player stands still while possessing an enemy.
        if (controlling == false)
        {
            // axis of the movement
            float x = Input.GetAxis("Horizontal");
            float y = Input.GetAxis("Vertical");

            // count the velocity
            rb.velocity = new Vector2(x * speed * slowed, y * speed * slowed);

            // animator 
            anim.SetFloat("Horizontal", x);
            anim.SetFloat("Vertical", y);
            // flipping the sprite for the two directions West and East
            if (x < 0)
            {
                sprite.flipX = true;
            }
            else if (x > 0)
            {
                sprite.flipX = false;
            }

            // The timer and the click share an if/else. A click on the frame the timer is still
            // below cooldowntime is ignored.
            if (lastShootTime < cooldowntime)
            {
                lastShootTime += Time.deltaTime;
            }
            else if (lastShootTime >= cooldowntime &&  Input.GetMouseButtonDown(0))
            {
                Vector3 worldMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Brings z from the camera depth to 0 so the shot direction stays in the plane.
                worldMousePosition -= Vector3.forward * Camera.main.transform.position.z;
                lastShootTime = 0;
                Attack(worldMousePosition);
            }  
        }


        // slow the movement
        if(slowed < 1)
        {
            if (lastSlowedTime < heatUpTime)
            {
                lastSlowedTime += Time.deltaTime;
            }
            else if(lastSlowedTime > heatUpTime) {
                lastSlowedTime = 0;
                slowed = 1;
            }
        }       
    }

    // physic
    private void FixedUpdate()
    {
        // Runs at the fixed rate. At the default 50 steps per second that is +2.5 hp/s inside fire
        // and -5 hp/s outside.
        if (savezone)
        {
            GetComponent<HP>().heal(0.05f);
        }else if (!savezone)
        {
            GetComponent<HP>().getHit(0.1f);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Icespell")
        {
            slowed = 0.25f;
            // Restarting the timer means repeated hits extend the slow.
            lastSlowedTime = 0;
        }
    }

    private void Attack(Vector3 target)
    {
        Vector2 lineOfSight = (target - transform.position);
        lineOfSight.Normalize();
        // Spawns one unit out along the aim, away from the player's centre.
        GameObject shoot = Instantiate(prefab_Shoot, transform.position + new Vector3(lineOfSight.x, lineOfSight.y, 0), Quaternion.identity);
        shoot.GetComponent<Rigidbody2D>().velocity = lineOfSight * shootSpeed;
        
    }
}
