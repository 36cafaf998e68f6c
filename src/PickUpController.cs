/*
 * A collectible. When the player enters its trigger, it destroys itself and adds its set wood,
 * stone and food amounts to the shared counters. Its solid collider ignores the player, so the
 * player passes through it into the trigger.
 */
using UnityEngine;

public class PickUpController : MonoBehaviour
{
    public int woodCount;
    public int stoneCount;
    public float foodCount;


    RessourceManager ressourceManger;
    FoodManager foodManager;



    public Collider2D colCollider;
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        ressourceManger = GameObject.FindGameObjectWithTag("RessourceCounter").GetComponent<RessourceManager>();
        foodManager = GameObject.FindGameObjectWithTag("FoodManager").GetComponent<FoodManager>();

        player = GameObject.FindGameObjectWithTag("Player");
        Physics2D.IgnoreCollision(colCollider, player.GetComponent<BoxCollider2D>());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.transform.tag == "Player")
        {
            // Destroy with a delay of 0 takes effect at the end of the frame, so the additions
            // below still run.
            Destroy(this.gameObject, 0);
            ressourceManger.AddRessource(woodCount, stoneCount);
            foodManager.AddFood(foodCount);

        }
    }
}
