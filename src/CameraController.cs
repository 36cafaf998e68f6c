/*
 * Moves the main camera toward the player once setUpCamera has found the player by tag and snapped
 * the camera onto it. Before that call, Update does nothing.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform player;
    bool camSetUp;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        followPlayer();
    }

    public void setUpCamera()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        Camera.main.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        camSetUp = true;
    }

    private void followPlayer()
    {
        if (camSetUp)
        {
            // The camera only catches up while the player is at or ahead of it on x, so the
            // camera's x never moves back left.
            if(player.transform.position.x >= Camera.main.transform.position.x)
            {
                Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(player.transform.position.x, player.transform.position.y, -10), 0.1f);
            }
        }

    }
}
