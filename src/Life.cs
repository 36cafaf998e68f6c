/*
 * Tracks health for the player and for other damageable objects. TakeDamage lowers health and, for
 * the player, updates the HealthController display. Update checks health every frame. A player at
 * zero shows the died screen, is deactivated and triggers an ad; any other object plays a sound
 * and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Life : MonoBehaviour
{
    HealthController healthController;
    public Transform fleshPrefab;
    public Image uiBG;
    public Image uiYou;
    public Image uiDied;
    // Start is called before the first frame update
    void Start()
    {
        healthController = GameObject.FindGameObjectWithTag("HealthController").GetComponent<HealthController>();

        uiBG = GameObject.FindGameObjectWithTag("UI_BG").GetComponent<Image>();
        uiYou = GameObject.FindGameObjectWithTag("UI_YOU").GetComponent<Image>();
        uiDied = GameObject.FindGameObjectWithTag("UI_DIED").GetComponent<Image>();

        uiBG.enabled = false;
        uiYou.enabled = false;
        uiDied.enabled = false;
    }

    public float health = 6;

    // Update is called once per frame
    void Update()
    {
        if (health <= 0)
        {
            if(this.tag == "Player")
            {
                ShowEndUI();
                // Deactivating the player stops its Update, so the end screen and the ad are not
                // triggered again on later frames.
                this.gameObject.SetActive(false);
                AdManager.Instance.ShowAd();
            } else
            {
                Die();
            }
        }
    }

    void ShowEndUI()
    {
        uiBG.enabled = true;
        uiYou.enabled = true;
        uiDied.enabled = true;
    }

    public void TakeDamage(float amount)
    {
        health -= amount;
        if(this.transform.tag == "Player")
        {
            healthController.adjustFillAmount(amount);
        }
    }

    void Die()
    {
        SoundMangerScript.PlaySound("treeFall");
        Destroy(this.gameObject, 0);

        // Range(1, 3) returns 1 or 2, so a zombie drops flesh half the time.
        int rndChance = Random.Range(1, 3);

        if(rndChance == 1 && this.tag == "Zombie")
        {
            Instantiate(fleshPrefab, this.transform.position, Quaternion.identity);
        }
    }
}
