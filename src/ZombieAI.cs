/*
 * Runs a three-state AI tied to the animator. Each frame it advances the current state, then casts
 * rays in the facing direction to spot the player and any ground to hop over. IDLE counts down a
 * random timer and switches to WANDER; WANDER steps toward a short random offset and then returns
 * to IDLE; CHASE moves straight at the player's transform. Facing is stored as "left" or "right"
 * and shown through the SpriteRenderer's flipX, and each set-state method leaves exactly one of
 * the IDLE, CHASE and WANDER animator bools true.
 */
using UnityEngine;

public class ZombieAI : MonoBehaviour
{
    //public enum property
    public enum STATES
    {
        IDLE,
        CHASE,
        WANDER
    }

    //public
    public Transform target;
    public STATES currentState;
    public float maxWanderDistance=1;
    public float walkSpeed=0.01f;
    public float minWanderDistance=-2;
    public float maxWanderTimer = 10;
    public float wanderTimer = 0;

    //private
    Vector2 newPos;
    Animator animator;
    bool isWalking;



    string zombieFacing = "left";


    RaycastHit2D hit;
    /// <summary>
    /// Start inverts this, so both rays hit every layer except 8.
    /// </summary>
    int layerMask = 1 << 8;



    // Start is called before the first frame update
    void Start()
    {

        layerMask = ~layerMask;
        target = GameObject.FindGameObjectWithTag("Player").transform;
        animator = gameObject.GetComponent<Animator>();
        setStateIdle();
        isWalking = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The state update runs before the raycasts, so a CHASE set by checkForPlayer takes effect
        // on the next frame.
        updateStates();
        checkForPlayer();
        checkForGround();
    }

    void checkForGround()
    {
        if (zombieFacing == "left")
        {
            hit = Physics2D.Raycast(transform.position, Vector2.left, 1.5f, layerMask);
        }
        else
        {
            hit = Physics2D.Raycast(transform.position, Vector2.right, 1.5f, layerMask);
        }

        // The ground ray is 1.5 units long, shorter than the 3-unit player ray, so the zombie
        // jumps only when ground is close.
        if (hit && hit.transform.tag == "Ground")
        {
            Debug.Log("Found Ground. Jump!");
            zombieJump();
        }
    }

    void zombieJump()
    {

        if (zombieFacing == "left")
        {
            // The force uses the default Force mode with no deltaTime, and it is added on every
            // frame the ray keeps finding Ground.
            transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50,100));
        }
        else
        {
            transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(50, 100));
        }
    }



    void updateStates()
    {
        // Nothing in this class moves the state out of CHASE once checkForPlayer sets it.
        switch (currentState)
        {
            case (STATES.IDLE):
                zombieIdle();
                break;
            case (STATES.CHASE):
                chasePlayer();

                break;
            case (STATES.WANDER):
                zombieWander();
                break;
            default:
                Debug.LogError("Unknown STATE! (ZombieAI)");
                break;
        }
    }

    void checkForPlayer()
    {
        if (zombieFacing == "left")
        {
            hit = Physics2D.Raycast(transform.position, Vector2.left, 3, layerMask);
        }
        else
        {
            hit = Physics2D.Raycast(transform.position, Vector2.right, 3, layerMask);
        }

        if (hit && hit.transform.tag == "Player")
        {
            Debug.Log("Found Player.Set State to Chase");
            setStateCHASE();
        }
    }

    void checkRotation(float directionX)
    {
        if (directionX > 0)
        {
            transform.GetComponent<SpriteRenderer>().flipX = true;
            zombieFacing = "right";
        }
        else
        {
            transform.GetComponent<SpriteRenderer>().flipX = false;
            zombieFacing = "left";
        }
    }


    void zombieWalk(float directionX)
    {
        Transform t = gameObject.transform;
        checkRotation(directionX);

        if (!isWalking)
        {
            // The target is set on the first call only; later calls with other values change
            // facing but keep stepping toward this point.
            newPos = new Vector2(t.position.x + directionX,t.position.y);
            isWalking = true;
        }
        else
        {
            // MoveTowards moves walkSpeed units per frame, not per second, and returns the target
            // exactly once it is within reach, which lets the equality check below end the walk.
            gameObject.transform.position = Vector2.MoveTowards(t.position, newPos,walkSpeed);
            
        }

        if ((Vector2)t.position == newPos)
        {
            isWalking = false;
            setStateIdle();

        }


    }

    void chasePlayer()
    {
        gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, target.position, 0.02f);
    }

    void zombieWander()
    {
        setStateWander();

        // With the defaults, float Random.Range gives an offset between -2 and 1, so wander steps
        // lean left.
        float randomDirection = Random.Range(minWanderDistance, maxWanderDistance);
        zombieWalk(randomDirection);
    }


    void zombieIdle()
    {


        // NaN means no countdown is running. wanderTimer starts at 0, so the first idle frame goes
        // straight to WANDER; after that, each idle spell draws 1 to maxWanderTimer seconds (1 to
        // 10 by default).
        if (float.IsNaN(wanderTimer))
        {
            wanderTimer = Random.Range(1f, maxWanderTimer);
        }

        wanderTimer -= Time.deltaTime;
        if (wanderTimer <= 0)
        {
            setStateWander();
            wanderTimer = float.NaN;
        }

    }


    void setStateIdle()
    {
        currentState = STATES.IDLE;
        animator.SetBool("IDLE", true);
        animator.SetBool("CHASE", false);
        animator.SetBool("WANDER", false);
    }

    void setStateWander()
    {
        currentState = STATES.WANDER;
        animator.SetBool("IDLE", false);
        animator.SetBool("CHASE", false);
        animator.SetBool("WANDER", true);
    }

    void setStateCHASE()
    {
        currentState = STATES.CHASE;
        animator.SetBool("IDLE", false);
        animator.SetBool("CHASE", true);
        animator.SetBool("WANDER", false);
    }
}
