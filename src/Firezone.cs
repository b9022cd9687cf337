/*
 * Shrinks a glowing zone on a timer and lets kindle grow it back up to set limits. While the
 * player's collider is inside its trigger, the player's savezone flag is set. That flag makes
 * PlayerController heal instead of taking damage each physics step.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class Firezone : MonoBehaviour
{
    private PlayerController playerController;
    public float cooldowntime;
    private float lastDecreaseTime;
    public Light2D myLight;
    public float maxLight;
    public ParticleSystem myPartcel;
    public float maxPartecl;
    public float maxSize;
    public float decrease;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged Player with a PlayerController in the scene at start.
        playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
        // Counts up each frame; once the count passes cooldowntime, the next frame shrinks the
        // zone by decrease on x and y and restarts the count. For example, cooldowntime 2 gives
        // one shrink about every 2 seconds.
        if (lastDecreaseTime < cooldowntime)
        {
            lastDecreaseTime += Time.deltaTime;
        }else if (lastDecreaseTime > cooldowntime)
        {
            Decrease(new Vector3(decrease, decrease, 0));
            lastDecreaseTime = 0;
        }
        
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            playerController.savezone = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerController.savezone = false;
        }
    }

    public void kindle(Vector3 size)
    {
        var shape = myPartcel.shape;
        if (shape.radius < maxPartecl)
        {
            shape.radius += decrease; 
        }
        
        if (this.transform.localScale.x < maxSize)
        {
            this.transform.localScale += size;
        }
    }

    public void Decrease(Vector3 size)
    {
        var shape = myPartcel.shape;
        // Stops at zero, where the zone has gone out.
        shape.radius = Mathf.Max(shape.radius - decrease, 0);
        transform.localScale = Vector3.Max(transform.localScale - size, Vector3.zero);
        
    }
    
}
