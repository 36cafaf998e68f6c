using UnityEngine;

public class BulletController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // The stone leaves the barrel beside the player, so touching the player is no hit.
        if (collider.transform.tag == "Player")
        {
            return;
        }

        TreeController tree = collider.GetComponent<TreeController>();
        StoneController stone = collider.GetComponent<StoneController>();

        if (tree != null)
        {
            tree.life--;
        }
        else if (stone != null)
        {
            stone.life--;
        }
        else if (collider.transform.tag == "Zombie")
        {
            collider.GetComponent<Life>().TakeDamage(1);
        }

        // The stone is gone at its first hit, whatever it hit.
        Destroy(this.gameObject, 0);
    }
}
