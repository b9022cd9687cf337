using TMPro;
using UnityEngine;

/// <summary>
/// Lets the player kindle the linked fire zone with E while inside the trigger.
/// </summary>
public class Bonfire : MonoBehaviour
{
    [SerializeField]
    private AK.Wwise.Event bonFire;

    public GameObject player;
    public TMP_Text speak;
    private bool interact = false;
    public GameObject firezone;
    // Start is called before the first frame update
    void Start()
    {
        bonFire.Post(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (interact == true && Input.GetKeyDown(KeyCode.E))
        {
            // Each press kindles by the same fixed amount of 0.5 in x and y.
            firezone.GetComponent<Firezone>().kindle(new Vector3(0.5f,0.5f,0f));
        }
    
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            speak.text = "Press E to kindle";
            interact = true;
        }
    }

    /// <summary>
    /// The player leaving clears the prompt.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            interact = false;
            speak.text ="";
        }
    }
}
