/*
 * Hides the Help object and unlocks the cursor on start; PlayGame loads the next scene in build
 * order and QuitGame exits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
    public GameObject Help;
    public void Start()
    {
        Help.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
    }

    public void PlayGame()
    {
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex+1));

    }

    public void QuitGame()
    {
        Debug.Log("QUIT!");
        Application.Quit();
    }

}
