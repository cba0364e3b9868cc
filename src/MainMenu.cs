/*
 * Main menu button handlers: set a windowed 1600 by 900 resolution on start, load the game scene,
 * quit, or open external pages in the browser.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        Screen.SetResolution(1600, 900, false);
    }

    public void StartGame()
    {
        SceneManager.LoadScene("GameLevel");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void GameDevChallenge()
    {
        Application.OpenURL("https://blog.example/entries/arcade-shooter-challenge/");
    }

    public void JournalEntry()
    {
        Application.OpenURL("https://blog.example/entries/side-scroller-journal/");
    }
}
