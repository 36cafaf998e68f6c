/*
 * Turns a standing tree into pickups. When life is at or below zero, it plays a fall sound and
 * knocks the tree left with an impulse. Once the rigidbody is at rest, the tree is destroyed and
 * replaced with two logs and, half of the time, an apple.
 */
using UnityEngine;

public class TreeController : MonoBehaviour
{
    private Rigidbody2D rb;

    public Collider2D colCollider;
    private GameObject player;
    private GameObject[] zombies;

    public bool isTreeDown=false;

    public Transform logPrefab;

    public Transform applePrefab;

    public float life=3;


   
    // Start is called before the first frame update
    void Start()
    {

        rb = GetComponent<Rigidbody2D>();
        player = GameObject.FindGameObjectWithTag("Player");
        zombies = GameObject.FindGameObjectsWithTag("Zombie");
        // Covers the player and only those zombies that exist when Start runs.
        Physics2D.IgnoreCollision(colCollider, player.GetComponent<BoxCollider2D>());
        foreach (GameObject zombie in zombies)
        {
            Physics2D.IgnoreCollision(colCollider,zombie.GetComponent<BoxCollider2D>());
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        // DestroyTree runs before TreeFall because the impulse only shows in velocity after the
        // next physics step; in the reverse order, the frame that starts the fall would still read
        // zero velocity and destroy the tree at once.
        DestroyTree();
        if (life <= 0)
        {
            TreeFall();
        }
            
          
        
    }

    void TreeFall()
    {
        // isTreeDown keeps the sound and impulse to one time, even though Update calls this every
        // frame while life stays at or below zero.
        if (!isTreeDown)
        {
            SoundMangerScript.PlaySound("treeFall");
            rb.AddForce(Vector2.left * 2, ForceMode2D.Impulse);
            isTreeDown = true;
        }
        
    }

    void DestroyTree()
    {
        if (isTreeDown && rb.velocity == Vector2.zero)
        {
            // A zero delay still takes effect at the end of the frame, so the spawns below can
            // read this object's position.
            Destroy(this.gameObject, 0);
            SpawnLogs();
            // Integer Random.Range excludes 3, so this returns 1 or 2 and the apple has a 50%
            // chance.
            int rndApple = Random.Range(1, 3);
            if (rndApple ==1)
            {
                SpawnApple();
            }
        }
    }

    void SpawnLogs()
    {
        
        Instantiate(logPrefab, this.gameObject.transform.position, Quaternion.identity);
        Instantiate(logPrefab, this.gameObject.transform.position+Vector3.up*1+Vector3.left, Quaternion.identity);
        



    }

    void SpawnApple()
    {

        Instantiate(applePrefab, this.gameObject.transform.position +Vector3.up, Quaternion.identity);




    }


}
