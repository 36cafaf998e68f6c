/*
 * Builds the whole level once at Start, as columns of one-unit tiles from x = 0.5 to length. Each
 * column's surface height follows a random walk of -1, 0 or +1 steps, held within a band. A column
 * is filled from the bottom with stone, then dirt, then one grass tile whose variant depends on
 * the heights of its neighbours. Decorations, zombies and one house are placed on the surface
 * along the way. Afterwards the player is spawned and the camera is told to follow it.
 */
using UnityEngine;

public class GenerateTerrain : MonoBehaviour
{
    public GameObject grassLeft;
    public GameObject grassRight;
    public GameObject grassTop;
    public GameObject grassAll;

    public GameObject dirtBlock;
    public GameObject stoneBlock;
    public GameObject playerBlock;

    public Transform terrainParent;
    public Transform dekoParent;
    public Transform zombiePrefab;
    public Transform housePrefab;

    public float length;
    public float height;
    /// <summary>
    /// Height of the previous column, compared with the current height to choose the grass edge
    /// tile.
    /// </summary>
    float prevHeight;
    int nextOffset;
    int offset;
    bool firstGen = true;
    bool houseSpawned;

    GameObject selectedBlock;

    float nextHeight;
    public float nextDekoXPos;
    GameObject nextDeko;

    /// <summary>
    /// Decorations to pick from, each paired with the minimum x gap that must pass before the next
    /// decoration can be placed.
    /// </summary>
    [SerializeField]
    dekoObjects[] dekoObjectArray;

    public float zombieChance;
    // Start is called before the first frame update
    void Start()
    {
        prevHeight = height;
        generator(length, height);
    }

    private void generator(float length, float height)
    {

        // For example, with length 100 the columns sit at x = 0.5, 1.5, … 99.5, so tile centres
        // fall on half units.
        for (float x = 0.5f; x < length; x++)
        {
            if (firstGen)
            {
                firstGen = false;
                // Random.Range(-1, 2) returns -1, 0 or 1. This first offset also shifts the
                // boundary between stone and dirt in every column.
                offset = Random.Range(-1, 2);
                height += offset;
                nextOffset = Random.Range(-1, 2);
                nextHeight = height + nextOffset;
            }
            else
            {
                // Heights move along by one column, so the current column knows both of its
                // neighbours when its grass tile is chosen.
                prevHeight = height;
                height = nextHeight;
                nextOffset = Random.Range(-1, 2);
                nextHeight = height + nextOffset;


                // Pulls the upcoming height back by one step when it would leave the band; for
                // example, 7.5 stepping down to 6.5 is raised back to 7.5.
                if(nextHeight < 7.5f)
                {
                    nextHeight++;
                }

                if(nextHeight > 15.5f)
                {
                    nextHeight--;
                }
            }

            for (float y = 0.5f; y < height; y++)
            {

                // Example with height 10.5 and offset 0: y from 0.5 to 4.5 is stone, 5.5 to 8.5 is
                // dirt, and 9.5 is grass.
                if (y < (height / 2) + offset)
                {
                    selectedBlock = stoneBlock;
                }
                else if (y < height - 1)
                {
                    selectedBlock = dirtBlock;
                }
                else
                {

                    // Heights are cut to integers before comparing. A column higher than both
                    // neighbours gets grass on all sides. One higher only than its left neighbour
                    // gets a left edge, and one higher only than its right neighbour gets a right
                    // edge. Any other column gets a plain top.
                    if((int)prevHeight < (int)height && (int)nextHeight < (int)height)
                    {
                        selectedBlock = grassAll;
                    }
                    else if((int)prevHeight < (int)height && (int)nextHeight >= (int)height)
                    {
                        selectedBlock = grassLeft;
                    }
                    else if ((int)prevHeight >= (int)height && (int)nextHeight >= (int)height)
                    {
                        selectedBlock = grassTop;
                    }
                    else if ((int)prevHeight >= (int)height && (int)nextHeight < (int)height)
                    {
                        selectedBlock = grassRight;
                    }
                    else
                    {
                        Debug.LogError("Grass Block Height ERROR");
                    }

                    // In the last 20 columns, height and nextHeight are reset to the previous
                    // column's height so the ground levels out, and no decorations or zombies are
                    // spawned there.
                    if (x > length - 20)
                    {
                        height = prevHeight;
                        nextHeight = height;
                    } else
                    {
                        SpawnDeko(x, y);
                        SpawnZombie(x, y);
                    }

                    // The house is placed once, on the first column within five units of the end,
                    // 2.75 units above that column's grass tile.
                    if(x > length - 5 && !houseSpawned)
                    {
                        houseSpawned = true;
                        Instantiate(housePrefab, new Vector2(x, y + 2.75f), Quaternion.identity);
                    }
                }

                if(selectedBlock == dirtBlock)
                {
                    // Dirt tiles get a random rotation of 0, 90, 180 or 270 degrees; all other
                    // tiles keep the prefab's orientation.
                    float[] turnValues = {0, 90, 180, 270 };
                    int rndIndex = Random.Range(0, 4);
                    float selected = turnValues[rndIndex];
                    GameObject curBlock = Instantiate(selectedBlock, new Vector3(x, y), Quaternion.Euler(0, 0, selected));

                    curBlock.transform.SetParent(terrainParent);
                    // The name is the prefab's name followed by the grid position; for example, a
                    // tile at (3.5, 2.5) ends in _3.5_2.5.
                    curBlock.transform.name = selectedBlock.transform.name + "_" + x + "_" + y;  
                } else
                {
                    GameObject curBlock = Instantiate(selectedBlock, new Vector3(x, y), Quaternion.identity);

                    curBlock.transform.SetParent(terrainParent);
                    curBlock.transform.name = selectedBlock.transform.name + "_" + x + "_" + y;
                }
            }
        }

        // The player is spawned only after all terrain exists, so setUpCamera can then find it by
        // its tag.
        Instantiate(playerBlock, new Vector3(11.5f, 20), Quaternion.identity);
        Camera.main.GetComponentInChildren<CameraController>().setUpCamera();
        
    }

    /// <summary>
    /// Zombies appear only past x = 20. With zombieChance 10, the rolls 1 to 9 out of 1 to 100
    /// succeed, which gives a 9% chance per surface column.
    /// </summary>
    void SpawnZombie(float x, float y)
    {
        if(x > 20)
        {
            int rndChance = Random.Range(1, 101);

            if (rndChance < zombieChance)
            {
                Instantiate(zombiePrefab, new Vector3(x, y + 2.0f), Quaternion.identity);
            }
        }

    }

    void SpawnDeko(float x, float y)
    {
        int rndIndex = Random.Range(0, dekoObjectArray.Length);
        int rndChance = Random.Range(1, 101);


        // A roll of 1 to 49 succeeds, so about half of the columns past the spacing limit get a
        // decoration.
        if (rndChance < 50 && x > nextDekoXPos)
        {

            // Objects tagged Tree are placed 3.5 units above the grass tile; all other decorations
            // are placed 1 unit above it.
            if (dekoObjectArray[rndIndex].dekoObject.transform.tag == "Tree")
            {
                nextDeko = Instantiate(dekoObjectArray[rndIndex].dekoObject.gameObject, new Vector2(x, y + 3.5f), Quaternion.identity);

            }
            else
            {
                nextDeko = Instantiate(dekoObjectArray[rndIndex].dekoObject.gameObject, new Vector2(x, y + 1), Quaternion.identity);

            }

            nextDeko.transform.parent = dekoParent;
            // For example, a decoration at x = 30.5 with minOffset 4 blocks further decorations
            // until x is greater than 34.5.
            nextDekoXPos = x + dekoObjectArray[rndIndex].minOffset;


        }
    }




    /// <summary>
    /// Serializable, so the decoration array can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    public class dekoObjects
    {
        public Transform dekoObject;
        public int minOffset;
    }
}
