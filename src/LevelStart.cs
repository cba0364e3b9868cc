/*
 * Stores a level number and shows it in a UI text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStart : MonoBehaviour
{
    public Text txtLevel;
    public int level;

    public void SetLevel(int level)
    {
        this.level = level;
        txtLevel.text = level.ToString();
    }
}
