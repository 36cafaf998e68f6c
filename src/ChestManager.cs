/*
 * Opens the chest the first time the player enters its trigger. It swaps in the open sprite and
 * drops one random loot set around the chest: two stones, three stones, or two stones plus one
 * food.
 */
using UnityEngine;

public class ChestManager : MonoBehaviour
{
    public Sprite chestOpen;
    SpriteRenderer spriteR;
    public Transform stonePrefab;
    public Transform foodPrefab;
    /// <summary>
    /// Set on the first opening, so later trigger entries drop nothing.
    /// </summary>
    bool chestOpend;
    // Start is called before the first frame update
    void Start()
    {
        spriteR = this.gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.transform.tag == "Player" && !chestOpend)
        {
            chestOpend = true;
            spriteR.sprite = chestOpen;

            // Random.Range with integer bounds leaves out the upper bound, so this yields 1, 2 or
            // 3, one value for each case.
            switch(Random.Range(1, 4))
            {
                case 1: 
                    Instantiate(stonePrefab, this.gameObject.transform.position, Quaternion.identity);
                    // The one-unit offsets to the left or right keep the drops from spawning on
                    // top of each other.
                    Instantiate(stonePrefab, this.gameObject.transform.position + Vector3.left, Quaternion.identity);
                    break;
                case 2:
                    Instantiate(stonePrefab, this.gameObject.transform.position, Quaternion.identity);
                    Instantiate(stonePrefab, this.gameObject.transform.position + Vector3.left, Quaternion.identity);
                    Instantiate(stonePrefab, this.gameObject.transform.position + Vector3.right, Quaternion.identity);
                    break;
                case 3:
                    Instantiate(stonePrefab, this.gameObject.transform.position, Quaternion.identity);
                    Instantiate(stonePrefab, this.gameObject.transform.position + Vector3.right, Quaternion.identity);
                    Instantiate(foodPrefab, this.gameObject.transform.position + Vector3.left, Quaternion.identity);
                    break;
            }
        }
    }
}
