/*
 * Posts the atmosphere event once at start, then each frame centres the camera on the object
 * tagged Possessed, or on the player when none exists, keeping z at -10.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    [SerializeField] private AK.Wwise.Event atmo;
    GameObject possessed;
    GameObject player;
    void Start()
    {
        atmo.Post(gameObject);
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        possessed = GameObject.FindWithTag("Possessed");
        if (possessed != null)
        {
            this.transform.position = new Vector3(possessed.transform.position.x, possessed.transform.position.y, -10);
        }
        else
        {
            this.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        }
    }
}
