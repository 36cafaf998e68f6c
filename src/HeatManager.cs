/*
 * Works like the food system, but for warmth. Heat drops by one point per second and is shown as a
 * fill on the image tagged HeatStatus. At zero, it deals one damage to this object's Life every
 * four seconds. Campfires raise heat through AddHeat.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeatManager : MonoBehaviour
{
    Image heatStatus;
    [SerializeField]
    private float heatCounter = 100;
    private float nextReduceTime;
    private float reduceSpeed = 1;
    private float nextTimeToDmg;
    private float dmgSpeed = 0.25f;
    Life life;

    // Start is called before the first frame update
    void Start()
    {
        heatStatus = GameObject.FindGameObjectWithTag("HeatStatus").GetComponent<Image>();

        life = GetComponent<Life>();
    }

    // Update is called once per frame
    void Update()
    {
        ReduceHeat();
        UpdateHeatStatus();
    }

    public void AddHeat(float amount)
    {
        // Heat is only added while it is at or below 100, so one call can push it a little past
        // 100, but no further additions follow.
        if(heatCounter <= 100)
        {
            heatCounter += amount;
        }


    }

    private void ReduceHeat()
    {
        if(heatCounter > 0)
        {
            if (Time.time >= nextReduceTime)
            {
                nextReduceTime = Time.time + (1f / reduceSpeed);
                heatCounter--;
            }
        }
    }

    private void UpdateHeatStatus()
    {
        heatStatus.fillAmount = heatCounter / 100;

        if(heatCounter <= 0)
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
