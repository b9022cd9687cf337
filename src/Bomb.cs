/*
 * Area weapon: WeaponAttack plays the Attack trigger and calls getHit(damage) on every HP
 * component within radius 5, then arms a flag for the particle effect.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public GameObject particle;
    Animator anim;
    public float damage;
    bool attackTrue;

    [HideInInspector]
    public Vector2 moveVec;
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
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 5);
        foreach (var hit in hitColliders)
        {
            HP hp = hit.GetComponent<HP>();
            if (hp != null)
            {
                hp.getHit(damage);
            }
            
        }
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The particle spawns on the first trigger contact with an HP object on the Damage layer
        // after an attack, and clearing the flag limits it to one per attack.
        if (collision.gameObject.GetComponent<HP>() != null && collision.gameObject.layer == LayerMask.NameToLayer("Damage") && attackTrue == true)
        {
            Instantiate(particle, transform.position, Quaternion.identity);
            attackTrue = false;
        }
    }
}
