/*
 * Handlers for the end panel: set its message if a label is assigned, return to the main menu
 * scene, or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public Text label;

    public void SetLabelText(string text)
    {
        if(label != null)
        {
            label.text = text;
        }
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
