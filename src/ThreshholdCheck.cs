using UnityEngine;
using UnityEngine.SceneManagement;

public class ThreshholdCheck : MonoBehaviour
{
     public Transform player;
     public Transform winPos;
    // Update is called once per frame
    void Update()
    {
        // Falling below y -127 loads the next scene in build order. Passing winPos on z only logs.
        if (player.position.y < -127f)
        {
            // Reload the scene or load the next level
             SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex+1));
        }

        if (player.position.z > winPos.position.z)
        {
            Debug.Log("Win");
        }
    }
}
