/*
 * Drives the player from cross-platform input. Update reads the horizontal axis and the Jump and
 * Fire1 buttons, FixedUpdate turns the stored axis into horizontal velocity, and LateUpdate
 * mirrors the sprite to match. A jump shows the jump sprite for half a second. Firing launches a
 * bullet from the barrel only while the resource manager, found by tag at Start, reports stones
 * left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


public class WalkJumpFire : MonoBehaviour
{
    [SerializeField] float moveSpeed = 5f;
    [SerializeField] float jumpForce = 200f;
    [SerializeField] float bulletSpeed = 500f;

    bool facingRight = true;
    Rigidbody2D rb;
    float dirX;

    Vector3 localScale;

    // Animation
    Animator animator;
    

    public Sprite playerIdle;
    public Sprite playerJump;
    public Transform barrel;
    public Rigidbody2D bullet;
    SpriteRenderer spriteRenderer;
    IEnumerator jumpAnim;

    // ressource counter
    RessourceManager ressourceManger;

    void Start()
    {
        ressourceManger = GameObject.FindGameObjectWithTag("RessourceCounter").GetComponent<RessourceManager>();
        localScale = transform.localScale;
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        
    }

    void Update()
    {
        dirX = CrossPlatformInputManager.GetAxis("Horizontal");
        if (dirX != 0)
        {
            animator.SetBool("WALK", true);
            animator.SetBool("IDLE", false);
        }
        else
        {
            animator.SetBool("IDLE", true);
            animator.SetBool("WALK", false);
        }
        if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            Jump();
        }

        if(CrossPlatformInputManager.GetButtonDown("Fire1"))
        {
            Fire();
        }
        
    }

    IEnumerator JumpAnim()
    {

        spriteRenderer.sprite = playerJump;
        Debug.Log("for");
        yield return new WaitForSeconds(0.5f);
        Debug.Log("after");
        spriteRenderer.sprite = playerIdle;
        StopCoroutine(JumpAnim());
    }

    void FixedUpdate()
    {
        // The threshold is the camera's x minus 1.8 times its orthographic size. With the camera
        // at x 20 and size 5, the player steers freely at x 11 or more; left of that, it is pushed
        // right at speed 10 with vertical speed zeroed.
        if (transform.position.x >= Camera.main.transform.position.x - Camera.main.orthographicSize*1.8f)
        {
            rb.velocity = new Vector2(dirX * moveSpeed, rb.velocity.y);
        }

        else
        {
            rb.velocity = new Vector2(10, 0);
        }
    }

    void LateUpdate()
    {
        
            CheckWhereToFace();
    }

    void CheckWhereToFace()
    {
        // A zero axis leaves facingRight as it was, so a standing player keeps the last direction.
        if (dirX > 0)
            facingRight = true;
        else if (dirX < 0)
            facingRight = false;

        if (((facingRight) && (localScale.x < 0)) || ((!facingRight) && (localScale.x > 0)))
            localScale.x *= -1;

        transform.localScale = localScale;
    }


    void Jump()
    {

        // A jump is allowed only while vertical velocity is exactly zero, so the player cannot
        // jump again while rising or falling.
        if (rb.velocity.y == 0)
        {
            // Stops the running JumpAnim by its own enumerator, so it cannot reset the new jump's
            // sprite early.
            if (jumpAnim != null)
                StopCoroutine(jumpAnim);
            jumpAnim = JumpAnim();
            StartCoroutine(jumpAnim);
            SoundMangerScript.PlaySound("jump");
            rb.AddForce(Vector2.up * jumpForce);
        }
    }

    void Fire()
    {
        if (ressourceManger.stoneCount > 0)
        {
            SoundMangerScript.PlaySound("fire");

            // The cast to Vector2 places the bullet at z 0, and the force along barrel.up uses the
            // default Force mode.
            Rigidbody2D bulletInstance = Instantiate(bullet, (Vector2)barrel.position, barrel.rotation);
            bulletInstance.AddForce(barrel.up * bulletSpeed);
            // Each shot spends one stone, and only after the stoneCount check above.
            ressourceManger.AddRessource(0, -1);
        }
       

    }


}
