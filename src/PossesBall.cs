using UnityEngine;

/// <summary>
/// Possess shot. It damages what it hits, retags it, then disappears. It also expires after time
/// seconds.
/// </summary>
public class PossesBall : MonoBehaviour
{
    // Wwise Event for posses
    [SerializeField] private AK.Wwise.Event posses;

    // Life time until we are possessing
    public float time;

    // damage from the shot
    public float damage;

    // prefab for particle
    public GameObject particle;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        collision.gameObject.GetComponent<HP>().getHit(damage);
        posses.Post(gameObject);
        // With this tag, Range enemies target the object, and HP treats its death as ending
        // control.
        collision.gameObject.tag = "Possessed";
        Instantiate(particle, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

}
