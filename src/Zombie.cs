/*
 * Moves a zombie along x in FixedUpdate. It wanders to random points 5 units to either side, and
 * when the tagged player is within detectRange it heads for the player's x and tries to strike.
 * While walking, it hops when a side probe and the ground probe both report Grass. A strike is a
 * short raycast toward the target, limited by attackSpeed, and applies damage through the player's
 * Life component.
 */
using System;
using UnityEngine;

public class Zombie : MonoBehaviour
{

    public float speed;
    public float detectRange = 5;
    public Transform tright;
    public Transform tleft;
    public Transform tdown;
    public float attackSpeed = 1;
    public float attackDmg = 1;
    
    float xDes;
    Rigidbody2D zombie;
    /// <summary>
    /// Start inverts this, so the strike rays hit every layer except 8.
    /// </summary>
    int layerMask = 1 << 8;
    
    RaycastHit2D hit;
    private float nextHitTime;
    bool arrived = true;
    float distancetoPlayer;
    Vector3 localScale;
    bool facingRight = true;

    GameObject player;

    RaycastHit2D left_hit;
    RaycastHit2D right_hit;
    RaycastHit2D ground_hit;

    // Start is called before the first frame update
    void Start()
    {
        localScale = transform.localScale;
        zombie = GetComponent<Rigidbody2D>();
        layerMask = ~layerMask;
        player = GameObject.FindGameObjectWithTag("Player");
        

    }

    void FixedUpdate()
    {
        // Picking a new destination uses up the whole fixed step; movement resumes on the next
        // one.
        if (arrived)
        {
            xDes = GenerateNewX();
            arrived = false;
        }
        else if (Vector2.Distance(this.transform.position, player.transform.position) <= detectRange)
        {
            xDes = player.transform.position.x;
            zombieWalk();
            zombieHit();

        }

        else
        {
            zombieWalk();

            // Arrival compares rounded positions; for example, xDes 12.4 and x 11.6 both round to
            // 12. Arrival is checked only in this branch, so after a chase the zombie keeps
            // walking to the player's last x.
            if (Mathf.Round(xDes) == Mathf.Round(this.zombie.transform.position.x))
            {
                arrived = true;
            }
           
        }


    }

    void zombieHit()
    {
        if (facingRight)
        {
            // facingRight is false while heading right (see CheckWhereToFace), so this 1-unit ray
            // points toward xDes.
            hit = Physics2D.Raycast(this.transform.position, Vector2.left, 1, layerMask);
        }
        else
        {
            hit = Physics2D.Raycast(this.transform.position, Vector2.right, 1, layerMask);
        }


        if (hit && hit.transform.tag == "Player" &&Time.time>=nextHitTime)
        {
            SoundMangerScript.PlaySound("hit");
            // With attackSpeed 1 the next hit can land one second later; with attackSpeed 2, half
            // a second later.
            nextHitTime = Time.time + 1f / attackSpeed;
            hit.transform.GetComponent<Life>().TakeDamage(attackDmg);
            




        }


    }


    void zombieWalk()
    {
        left_hit = Physics2D.Raycast(tleft.transform.position, Vector2.left,0);
        right_hit = Physics2D.Raycast(tright.transform.position, Vector2.right,0);
        ground_hit = Physics2D.Raycast(tdown.transform.position, Vector2.down,0);
        CheckWhereToFace();
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so speed is in units per second.
        transform.Translate((xDes > this.zombie.transform.position.x ? Vector2.right : Vector2.left) * speed * Time.deltaTime);
        // The left probe is checked first; the right probe is used only when the left or ground
        // probe found nothing.
        if (left_hit && ground_hit)
        {
            if (left_hit.transform.tag == "Grass" && ground_hit.transform.tag == "Grass")
            {
                Jump();
            }


        }

        else if (right_hit && ground_hit)
        {
            if (right_hit.transform.tag == "Grass" && ground_hit.transform.tag == "Grass")
            {
                Jump();
            }
        }

    }


    void CheckWhereToFace()
    {
        if (xDes > this.zombie.transform.position.x)
            facingRight = false;
        else
            facingRight = true;

        if (((facingRight) && (localScale.x < 0)) || ((!facingRight) && (localScale.x > 0)))
            localScale.x *= -1;

        transform.localScale = localScale;
    }

    float GenerateNewX()
    {
        // Integer Random.Range excludes 3, so each side has a 50% chance.
        int rnd = UnityEngine.Random.Range(1, 3);
        if (rnd == 1)
        {
            return transform.position.x + 5;
        }
        else
        {
            return transform.position.x - 5;
        }
    }

    void Jump()
    {


        GetComponent<Rigidbody2D>().AddForce(Vector2.up*Time.deltaTime*275, ForceMode2D.Impulse);



    }

}
