/*
 * Runs a dashing enemy. Dash draws a line from the lancer to a target and waits _dashCharge
 * seconds. For the next _dashTime seconds it pushes the lancer toward the target with force,
 * calling WeaponAttack and posting the dash event each frame, and it damps the motion at the end.
 * Uncontrolled, it dashes at the possessed unit or the player one dash after another, with no
 * range or cooldown check; controlled, the line follows the mouse and a click dashes there once
 * the cooldown has passed. _isDashing keeps dashes from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LanceEnemy1 : MonoBehaviour
{
    [SerializeField] private AK.Wwise.Event dash;
    public LineRenderer _rl;
    [SerializeField]
    float _dashSpeed;
    [SerializeField]
    float _dashCharge;
    [SerializeField]
    float _dashTime;
    [SerializeField]
    bool _isDashing;
    GameObject possessed;
    GameObject player;
    public GameObject Weapon;
    public float cooldowntime;
    float lastAttackTime;    
    public bool controlled;
    Rigidbody2D rb;
    Vector2 moveVec;
    public Animator anim;
    private SpriteRenderer sprite;
    Vector3 dir;
    // Start is called before the first frame update
    void Start()
    {
        
        _isDashing = false;
        _rl.GetComponent<LineRenderer>();
        
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.FindWithTag("Player");
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
        possessed = GameObject.FindWithTag("Possessed");
        anim.SetFloat("Horizontal", moveVec.x);
        if (moveVec.x < 0)
        {
            sprite.flipX = false;
        }
        else if (moveVec.x > 0)
        {
            sprite.flipX = true;
        }
        // Zeroing velocity every frame keeps the dash forces from building up across frames and
        // holds the lancer still between dashes.
        rb.velocity = Vector2.zero;
        if (lastAttackTime < cooldowntime)
        {
            lastAttackTime += Time.deltaTime;
        }
        if (controlled == false)
        {
            // Points the weapon along the last dash direction.
            Weapon.transform.up = moveVec;
            if (possessed != null)
            {
                if (!_isDashing)
                {
                    StartCoroutine(Dash(possessed.transform.position));

                }
            }
            else
            {
                if (!_isDashing)
                {
                    StartCoroutine(Dash(player.transform.position));
                }

            }

        }
        else if (controlled == true)
        {
            _rl.SetPosition(0, transform.position);
            _rl.SetPosition(1, GetMousPos());
            if (lastAttackTime > cooldowntime && Input.GetMouseButtonDown(0) && !_isDashing)
            {
                StartCoroutine(Dash(GetMousPos()));
            }

        }

    }
    Vector3 GetMousPos()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        return mousePos;
    }
    IEnumerator Dash(Vector3 pos)
    {
        _isDashing = true;
        _rl.SetPosition(0, transform.position);
        _rl.SetPosition(1, pos);
        dir = pos -transform.position ;
        Weapon.transform.up = dir;
        dir = dir.normalized;
        moveVec = dir;
        float time = 0;

        yield return new WaitForSeconds(_dashCharge);
        // The loop body runs once per frame, so the number of pushes and attacks follows the frame
        // rate: a _dashTime of 0.5 at 60 frames per second gives about 30.
        while (time < _dashTime)
        {
            dash.Post(gameObject);
            rb.AddForce(dir * _dashSpeed);
            time += Time.deltaTime;
            
            Attack();
            yield return null;

        }
        // An impulse against the current velocity takes off 8% of it for a mass of 1: 10 becomes
        // 9.2.
        rb.AddForce(-rb.velocity * 0.08f,ForceMode2D.Impulse);
        _rl.SetPosition(1, transform.position);
        // The cooldown restarts when a dash ends, not when it starts.
        lastAttackTime = 0;
        _isDashing = false;

    }
    void Attack()
    {
        Weapon.GetComponent<Weapon>().WeaponAttack();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "MindProjectile")
        {
            controlled = true;
            // Stops the dash it was running and clears the flag, so the player can dash at once.
            StopAllCoroutines();
            _isDashing = false;
            // With the Possessed tag, CameraScript follows it and the other enemies chase it.
            tag = "Possessed";
            player.GetComponent<PlayerController>().controlling = true;
            player.GetComponent<PlayerController>().rb.velocity = Vector2.zero;
            player.GetComponent<PlayerController>().anim.SetFloat("Horizontal", 0);
            player.GetComponent<PlayerController>().anim.SetFloat("Vertical", 0);

        }
    }
}
