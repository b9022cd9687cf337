/*
 * Menu button handlers: each method loads a scene by name, except OnQuitButton, which calls
 * Application.Quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{
    public void OnPlayButton()
    {
        SceneManager.LoadScene("GameTest");
    }
    public void OnQuitButton()
    {
        Application.Quit();
    }
    public void OnMenuButton()
    {
        SceneManager.LoadScene("Start Screen");
    }
    public void OnCreditsButton()
    {
        SceneManager.LoadScene("Credits");
    }
}
