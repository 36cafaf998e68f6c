/*
 * A breakable stone with a public life value. Once life is at or below zero, the stone plays a
 * sound, destroys itself and drops three stone pickups that are pushed up and outward. Its
 * collider ignores the player and each zombie that exists when Start runs.
 */
using UnityEngine;

public class StoneController : MonoBehaviour
{
    GameObject player;
    GameObject[] zombies;
    public float life = 3;
    public Collider2D colCollider;
    public Transform stonePrefab;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        zombies = GameObject.FindGameObjectsWithTag("Zombie");
        Physics2D.IgnoreCollision(colCollider, player.GetComponent<BoxCollider2D>());

        foreach (GameObject zombie in zombies)
        {
            Physics2D.IgnoreCollision(colCollider, zombie.GetComponent<BoxCollider2D>());
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (life <= 0)
        {
            DestroyStone();
        }
    }

    void DestroyStone()
    {
        SoundMangerScript.PlaySound("treeFall");
        // Destroy takes effect at the end of the frame, so SpawnStones can still read this
        // object's position.
        Destroy(this.gameObject, 0);

        //Drop Stones
        SpawnStones();
    }

    private void SpawnStones()
    {
        Transform stone = Instantiate(stonePrefab, this.gameObject.transform.position + Vector3.up, Quaternion.identity);
        // The middle stone gets a push of two units straight up; the side stones get one unit
        // sideways plus one unit up, which scatters the drops.
        stone.transform.GetComponent<Rigidbody2D>().AddForce(Vector2.up + Vector2.up);

        Transform stone2 = Instantiate(stonePrefab, this.gameObject.transform.position + Vector3.left + Vector3.up, Quaternion.identity);
        stone2.transform.GetComponent<Rigidbody2D>().AddForce(Vector2.left + Vector2.up);

        Transform stone3 = Instantiate(stonePrefab, this.gameObject.transform.position + Vector3.right + Vector3.up, Quaternion.identity);
        stone3.transform.GetComponent<Rigidbody2D>().AddForce(Vector2.right + Vector2.up);
    }
}
