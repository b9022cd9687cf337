/*
 * Melee weapon that plays its attack animation when WeaponAttack is called. It then damages the
 * first object with HP on the Damage layer whose collider enters its trigger.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public GameObject particle;
    private Animator anim;
    private bool attackTrue;
    [HideInInspector]
    public Vector2 moveVec;

    public float damage; 
    // Start is called before the first frame update
    void Start()
    {
        attackTrue = false;
        anim = GetComponent<Animator>();
    }

    public void WeaponAttack()
    {
        anim.SetTrigger("Attack");
        attackTrue = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // attackTrue is reset after one hit, so each WeaponAttack call deals damage once.
        if (collision.gameObject.GetComponent<HP>() != null && collision.gameObject.layer == LayerMask.NameToLayer("Damage") && attackTrue)
        {
            // particle
            Instantiate(particle, transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<HP>().getHit(damage);
            attackTrue = false;
            
        }
        
    }
}
