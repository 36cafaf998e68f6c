/*
 * Ends the run when the player reaches this trigger. It turns on the shared end-screen images,
 * including the escape banner, and asks AdManager to show an ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeScript : MonoBehaviour
{
    public Image uiBG;
    public Image uiYou;
    public Image uiEsc;
    // Start is called before the first frame update
    void Start()
    {
        uiBG = GameObject.FindGameObjectWithTag("UI_BG").GetComponent<Image>();
        uiYou = GameObject.FindGameObjectWithTag("UI_YOU").GetComponent<Image>();
        uiEsc = GameObject.FindGameObjectWithTag("UI_ESCAPE").GetComponent<Image>();

        // Only the escape banner is hidden here; Life hides the background and "you" images in its
        // own Start.
        uiEsc.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.transform.tag == "Player")
        {
            ShowEndUI();
            AdManager.Instance.ShowAd();
        }
    }

    private void ShowEndUI()
    {
        uiBG.enabled = true;
        uiYou.enabled = true;
        uiEsc.enabled = true;
    }
}
