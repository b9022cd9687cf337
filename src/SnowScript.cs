using UnityEngine;

/// <summary>
/// Lowers snow emission near bonfires.
/// </summary>
public class SnowScript : MonoBehaviour
{
    public ParticleSystem snow;

    public GameObject[] boneFire;
    public GameObject player;
    Vector3 dir;

    // Start is called before the first frame update
    void Start()
    {
        snow.GetComponent<ParticleSystem>();
        player = GameObject.FindGameObjectWithTag("Player");

        boneFire = GameObject.FindGameObjectsWithTag("BoneFire");
    }

    // Update is called once per frame
    void Update()
    {
        // The lower rate holds near any bonfire: the loop stops at the first near one.
        foreach (GameObject g in boneFire)
        {
            dir = g.transform.position - player.transform.position;
            print(dir.magnitude);

            // At 15 units or more from that bonfire, snow falls at 100 per second; closer, 50.
            if (dir.magnitude>=15)
            {
                var emission = snow.emission;
                emission.rateOverTime = 100f;
            }
            else
            {
                var emission = snow.emission;
                emission.rateOverTime = 50f;
                break;
            }
        }
    }
}
