using UnityEngine;

/// <summary>
/// Possess shot. It damages and retags what it hits, if that has HP, then disappears. It also
/// expires after time seconds.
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
        if (collision.gameObject.GetComponent<HP>() != null)
        {
            collision.gameObject.GetComponent<HP>().getHit(damage);
            // With this tag, Range enemies target the object, and HP treats its death as ending
            // control.
            collision.gameObject.tag = "Possessed";
        }
        posses.Post(gameObject);
        Instantiate(particle, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

}
