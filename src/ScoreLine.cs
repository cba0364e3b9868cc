/*
 * Keeps the player's score and the best score, shows both in UI text, and stores the best in
 * PlayerPrefs under a fixed key. ResetScore zeroes the score and reloads the stored best, falling
 * back to a default when none is saved. AddPlayer1Score raises the best and saves it as soon as
 * the running score passes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLine : MonoBehaviour
{
    public Text txtPlayer1Score;
    public Text txtHighScore;

    public int player1Score;
    public int highScore;

    private static readonly string HighScoreKey = "HighScore";

    AudioSource audioSource;
    public AudioSource AudioSource {
        get
        {
            if(audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }

            return audioSource;
        }
    }

    public void ResetScore()
    {
        player1Score = 0;

        highScore = PlayerPrefs.GetInt(HighScoreKey, 3141);

        UpdatePlayer1Score();        
        UpdateHighScore();
    }

    public void UpdatePlayer1Score()
    {
        txtPlayer1Score.text = player1Score.ToString();
    }

    public void UpdateHighScore()
    {
        txtHighScore.text = highScore.ToString();
        PlayerPrefs.SetInt(HighScoreKey, highScore);
    }

    public void AddPlayer1Score(int value)
    {
        player1Score += value;
        UpdatePlayer1Score();

        if (player1Score > highScore)
        {
            highScore = player1Score;
            UpdateHighScore();
        }
    }
}
