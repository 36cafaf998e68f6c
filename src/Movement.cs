/*
 * Sets the player's horizontal velocity from the Horizontal axis. Space makes the player jump only
 * while a circle at the ground-check point overlaps the ground layer.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    private float moveinput;
    private Rigidbody2D rigidbody2d;
    public float force;
    public float jumpforce;
    public Transform groundcheckpoint;
    public float groundcheckradius;
    public LayerMask groundlayer;
    private bool grounded;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        grounded = Physics2D.OverlapCircle(groundcheckpoint.position, groundcheckradius, groundlayer);
        moveinput = Input.GetAxisRaw("Horizontal");

        // Stops leftward movement once the player is 6.25 units left of the camera, which itself
        // only follows rightward.
        if (moveinput == -1 && gameObject.transform.position.x <= Camera.main.transform.position.x - 6.25f)
        {
            rigidbody2d.velocity = new Vector2(0, rigidbody2d.velocity.y);
            Debug.Log("Linkes Ende erreicht!");
        } else
        {
            rigidbody2d.velocity = new Vector2(moveinput * force, rigidbody2d.velocity.y);
        }


        if (Input.GetKeyDown(KeyCode.Space) && grounded)
        {
            // The jump replaces the whole velocity, so horizontal speed is zero until the next
            // Update sets it from input again.
            rigidbody2d.velocity = Vector2.up.normalized * jumpforce;

        }
    }
}
