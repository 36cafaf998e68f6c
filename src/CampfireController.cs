/*
 * Animates a placed campfire and warms the player through the player's HeatManager while the
 * player is within five units. The fire's collider ignores the player and each zombie that exists
 * when Start runs, so none of them are blocked by it.
 */
using UnityEngine;

public class CampfireController : MonoBehaviour
{
    GameObject player;
    HeatManager heatManager;
    Animator animator;
    public Collider2D colCollider;
    GameObject[] zombies;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        heatManager = player.GetComponent<HeatManager>();
        animator = GetComponent<Animator>();

        zombies = GameObject.FindGameObjectsWithTag("Zombie");
        Physics2D.IgnoreCollision(colCollider, player.GetComponent<BoxCollider2D>());

        foreach(GameObject zombie in zombies)
        {
            Physics2D.IgnoreCollision(colCollider, zombie.GetComponent<BoxCollider2D>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Vector2.Distance(this.transform.position, player.transform.position) < 5.0f)
        {
            animator.enabled = true;
            // Heat is added once per frame, not per second, so the warming rate rises with frame
            // rate.
            heatManager.AddHeat(0.5f);
        } else
        {
            animator.enabled = false;
        }
    }
}
