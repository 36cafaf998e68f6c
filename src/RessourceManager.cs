/*
 * Holds the wood and stone counts and shows each one as two digit images picked from numberImgs by
 * digit value. numberImgs must therefore hold the sprites for 0 to 9 in order. The counts start at
 * 0 wood and 20 stone. Each call to AddRessource refreshes the display, including calls with
 * negative amounts for spending.
 */
using UnityEngine;
using UnityEngine.UI;

public class RessourceManager : MonoBehaviour
{
    public Image stoneImgOne, stoneImgTwo;
    public Image woodImgOne, woodImgTwo;

    public Sprite[] numberImgs;

    string stoneCountTwo, stoneCountOne;
    string woodCountTwo, woodCountOne;

    string woodCounter;
    string stoneCounter;

    public int woodCount;
    public int stoneCount;

    // Start is called before the first frame update
    void Start()
    {

        woodCount = 0;
        stoneCount = 20;

        UpdateUI();
    }

    public void AddRessource(int wood = 0, int stone = 0)
    {
        woodCount += wood;
        stoneCount += stone;

        UpdateUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void UpdateUI()
    {
        woodCounter = woodCount.ToString();

        // For a two-character count, the first and second digits are used, so 20 shows 2 and 0. A
        // single digit gets a leading 0, so 7 shows 0 and 7.
        if (woodCounter.Length > 1)
        {
            woodCountOne = woodCounter.Substring(0, 1);
            woodCountTwo = woodCounter.Substring(1, 1);
        }
        else
        {
            woodCountOne = "0";
            woodCountTwo = woodCounter.Substring(0, 1);
        }

        woodImgOne.overrideSprite = numberImgs[int.Parse(woodCountOne)];
        woodImgTwo.overrideSprite = numberImgs[int.Parse(woodCountTwo)];

        stoneCounter = stoneCount.ToString();

        if (stoneCounter.Length > 1)
        {
            stoneCountOne = stoneCounter.Substring(0, 1);
            stoneCountTwo = stoneCounter.Substring(1, 1);
        } else
        {
            stoneCountOne = "0";
            stoneCountTwo = stoneCounter.Substring(0, 1);
        }

        stoneImgOne.overrideSprite = numberImgs[int.Parse(stoneCountOne)];
        stoneImgTwo.overrideSprite = numberImgs[int.Parse(stoneCountTwo)];
    }
}
