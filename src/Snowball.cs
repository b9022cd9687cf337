using UnityEngine;

/// <summary>
/// Lives for time seconds. It is destroyed on its first collision of any kind and deals damage only
/// if the target has HP.
/// </summary>
public class Snowball : MonoBehaviour
{

    public GameObject particle;
    public float time;
    public float damage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if(time <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        HP target = collision.gameObject.GetComponent<HP>();
        if (target != null)
        {
            target.getHit(damage);
        }
        Destroy(gameObject);
    }
}
