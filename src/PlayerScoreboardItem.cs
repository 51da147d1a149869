/*
 * Fills one scoreboard row's username and score text fields from the given values.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScoreboardItem : MonoBehaviour
{
    [SerializeField]
    private Text usernameText;

    [SerializeField]
    private Text scoreText;

    public void Setup(string username, int score)
    {
        usernameText.text = username;
        scoreText.text = score.ToString();
    }
}
