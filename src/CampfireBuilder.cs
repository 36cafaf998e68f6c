/*
 * Spends two wood from the shared resource counter to place a campfire just below the player. With
 * fewer than two wood, nothing happens.
 */
using UnityEngine;

public class CampfireBuilder : MonoBehaviour
{
    GameObject player;
    public Transform campfirePrefab;
    RessourceManager ressourceManager;
    // Start is called before the first frame update
    void Start()
    {
        ressourceManager = GameObject.FindGameObjectWithTag("RessourceCounter").GetComponent<RessourceManager>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    public void buildCampfire()
    {
        if(ressourceManager.woodCount >= 2)
        {
            ressourceManager.AddRessource(-2, 0);

            // The 0.45 downward offset puts the fire lower than the player's own position.
            Vector2 spawnpoint = new Vector2(player.transform.position.x,  player.transform.position.y - 0.45f);
            Instantiate(campfirePrefab, spawnpoint, Quaternion.identity);
        }
    }
}
