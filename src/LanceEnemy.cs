using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves by dashing toward a target after a fixed three-second wind-up shown by the line renderer.
/// </summary>
public class LanceEnemy : MonoBehaviour
{
    LineRenderer _rl;
    GameObject possessed;
    GameObject player;
    public GameObject Weapon;
    public float speed;
    public float lookRange;
    public float cooldowntime;
    float lastAttackTime;
    public bool controlled;
    bool _isDashing;
    Rigidbody2D rb;
    Vector2 moveVec;
    public Animator anim;
    private SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        _rl = GetComponent<LineRenderer>();
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.FindWithTag("Player");
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
        possessed = GameObject.FindWithTag("Possessed");
        anim.SetFloat("Horizontal", moveVec.x);
        anim.SetFloat("Vertical", moveVec.y);

        if (moveVec.x<0)
        {
            sprite.flipX = false;
        }
        else if(moveVec.x>0)
        {
            sprite.flipX = true;
        }

        if (lastAttackTime < cooldowntime)
        {
            lastAttackTime += Time.deltaTime;
        }
        // While uncontrolled, a new dash starts only once the last one has ended.
        if (controlled == false && possessed != null && !_isDashing)
        {
            if (Vector2.Distance(this.transform.position, possessed.transform.position) < lookRange)
            {              
                StartCoroutine(Dash(possessed.transform.position));
            }
            else
            {
                
                // Out of range of the possessed unit, it dashes a quarter of the way to the player.
                StartCoroutine(Dash(transform.position + (player.transform.position - transform.position)*0.25f));
            }
            
        }
        else if (controlled == true)
        {
            if (lastAttackTime > cooldowntime && Input.GetMouseButtonDown(0))
            {
                lastAttackTime = 0;
                StartCoroutine(Dash(GetMousPos()));
                Attack();

            }
            
        }
        
    }

    void Attack()
    {
        Weapon.GetComponent<Weapon>().WeaponAttack();
    }

    Vector3 GetMousPos()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        return mousePos;
    }

    /// <summary>
    /// Draws the aim line, waits three seconds, then steers until within 0.5 units of pos.
    /// </summary>
    IEnumerator Dash(Vector3 pos)
    {
        _isDashing = true;
        _rl.SetPosition(0, this.transform.position);
        _rl.SetPosition(1, pos);
        moveVec = pos - this.transform.position;
        yield return new WaitForSeconds(3);
        
        while (moveVec.magnitude>=0.5f){
            moveVec = pos - this.transform.position;
            yield return null;
            // Scaled by the fixed time step, so the speed does not depend on the frame rate.
            rb.velocity = moveVec.normalized * (speed * Time.fixedDeltaTime);
        }
        
        // Stops on the target and collapses the aim line onto the lancer once the dash ends.
        rb.velocity = Vector2.zero;
        _rl.SetPosition(1, transform.position);
        _isDashing = false;
        
    }
}
