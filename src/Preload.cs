using UnityEngine;
using UnityEngine.SceneManagement;

public class Preload : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Loading straight into the menu lets objects from this scene that call DontDestroyOnLoad
        // carry over.
        SceneManager.LoadScene("MainMenu");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
