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
        // A new Dash coroutine starts every frame while uncontrolled, so many dashes overlap and
        // fight over moveVec and velocity.
        if (controlled == false && possessed != null)
        {
            if (Vector2.Distance(this.transform.position, possessed.transform.position) < lookRange)
            {              
                StartCoroutine(Dash(player.transform.position));
            }
            else
            {
                
                // Scaling the position shrinks it toward the world origin, not toward the player.
                StartCoroutine(Dash(player.transform.position*0.25f));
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
        _rl.SetPosition(0, this.transform.position);
        _rl.SetPosition(1, pos);
        moveVec = pos - this.transform.position;
        yield return new WaitForSeconds(3);
        
        while (moveVec.magnitude>=0.5f){
            moveVec = pos - this.transform.position;
            yield return null;
            // Velocity is set after the yield, so it uses the next frame's deltaTime.
            rb.velocity = moveVec.normalized * (speed * Time.deltaTime);
        }
        
        // Collapses the aim line onto the lancer once the dash ends.
        _rl.SetPosition(1, transform.position);
        
    }
}
