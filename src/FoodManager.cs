/*
 * Drains a food counter and shows it as a 0 to 1 fill on the image tagged FoodStatus. With the
 * default reduceSpeed, food drops by one point per second. Once food reaches zero, the player's
 * Life takes one damage every four seconds (1 / 0.25), until AddFood raises food above zero again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodManager : MonoBehaviour
{
    Image foodStatus;
    [SerializeField]
    private float foodCounter = 100;
    private float nextReduceTime;
    [SerializeField]
    private float reduceSpeed = 1;
    private float nextTimeToDmg;
    private float dmgSpeed = 0.25f;
    Life life;
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        foodStatus = GameObject.FindGameObjectWithTag("FoodStatus").GetComponent<Image>();

        player = GameObject.FindGameObjectWithTag("Player");
        life = player.GetComponent<Life>();
    }

    // Update is called once per frame
    void Update()
    {
        ReduceFood();
        UpdateFoodStatus();
    }

    public void AddFood(float amount)
    {
        // No upper limit is applied here, so pickups can push the counter past 100.
        foodCounter += amount;
    }

    private void ReduceFood()
    {
        if(foodCounter > 0)
        {
            if (Time.time >= nextReduceTime)
            {
                // With reduceSpeed 1, the next drop is due one second later; a reduceSpeed of 2
                // would halve that gap.
                nextReduceTime = Time.time + (1f / reduceSpeed);
                foodCounter--;
            }
        }
    }

    private void UpdateFoodStatus()
    {
        foodStatus.fillAmount = foodCounter / 100;

        if(foodCounter <= 0)
        {
            ReduceHealth();
        }
    }

    private void ReduceHealth()
    {
        if (Time.time >= nextTimeToDmg)
        {
            nextTimeToDmg = Time.time + (1f / dmgSpeed);
            life.TakeDamage(1);
        }
    }
}
