using UnityEngine;

public class HealthController : MonoBehaviour
{
    public float fillAmount = 1;
    bool evenLife = true;
    // Start is called before the first frame update
    void Start()
    {
        UpdateUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void adjustFillAmount(float amount)
    {
        if (evenLife)
        {
            // Damage alternately removes 0.15 and 0.2 of the bar per point; three pairs of hits
            // total 1.05, about matching 6 health.
            fillAmount -= amount * 0.15f;
            evenLife = !evenLife;
        } else
        {
            fillAmount -= amount * 0.2f;
            evenLife = !evenLife;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        this.gameObject.GetComponent<UnityEngine.UI.Image>().fillAmount = fillAmount;

    }
}
