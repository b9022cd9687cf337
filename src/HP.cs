/*
 * Holds a health value that getHit and heal change and that Update copies into an optional slider.
 * When health reaches zero, it posts the death sound, reacts by tag and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HP : MonoBehaviour
{
    // Wwise Event for death
    [SerializeField] private AK.Wwise.Event death;

    // slider
    public Slider myslider;
   
    public float hp;
    public float maxhp;

    public GameObject Button;

    private GameObject Scoremanager;
    
    // Start is called before the first frame update
    void Start()
    {
        if(myslider != null)
        {
            myslider.maxValue = maxhp;
        }
        Scoremanager = GameObject.FindWithTag("Scoremanager");
    }

    // Update is called once per frame
    void Update()
    {
        if (myslider!= null)
        {
            myslider.value = hp;
        }
        
        // The tag decides the outcome: the player shows Button, a possessed enemy hands control
        // back to the player, and any other object adds one point to the score.
        if (hp <= 0)
        {
            death.Post(gameObject);
            if (tag == "Player")
            {
                Button.SetActive(true); 
            }
            else if(tag== "Possessed"){
              GameObject.FindWithTag("Player").GetComponent<PlayerController>().controlling = false;
            }else
            {
                Scoremanager.GetComponent<ScoreManager>().Score(1);
            }
            Destroy(gameObject);

        }
    }

    public void getHit(float damage)
    {
        hp -= damage;
    }

    public void heal(float heal)
    {
        if(hp < maxhp)
        {
            hp += heal;
        }
        
    }
}
