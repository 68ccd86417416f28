/*
 * Pause menu for the word game that shows the stored high score and a rank name, then returns to
 * the main menu or resumes play. The high score is read from PlayerPrefs under the key that
 * WordGameUI writes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WordGameMenu : MonoBehaviour
{
    public GameObject mainMenuGO;
    public WordGameUI wordGameUI;
    public GameObject wordGameLayer;
    public Text HighScoreLabel;
    public Text RankLabel;
    public string[] ranks = new string[] {
        "such disappoint", "pupper", "doggo", "wow", "so impress", "very champion"
    };

    /// <summary>
    /// These are the upper bounds for the first five ranks. There is one fewer threshold than there
    /// are ranks, so the last rank is reached only through the check after the loop.
    /// </summary>
    private List<int> rankThresholds = new List<int>(new int[] {
        5, 10, 20, 50, 100
    });

    private void Start()
    {
        wordGameLayer.SetActive(true);
        wordGameUI.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        var highScore = PlayerPrefs.GetInt(wordGameUI.HighScoreString, 0);
        HighScoreLabel.text = "High Score: " + highScore.ToString();

        // This finds the first threshold the score is below. For example, 12 passes 5 and 10 but
        // not 20, so it shows ranks[2].
        for (int i = 0; i < rankThresholds.Count; i++) {
            if (highScore >= rankThresholds[i]) continue;
            RankLabel.text = "Rank: " + ranks[i];
            break;
        }
        // A score of 100 or more finishes the loop without setting a label, so this check sets the
        // top rank.
        if (highScore >= rankThresholds[rankThresholds.Count - 1]) {
            RankLabel.text = "Rank: " + ranks[ranks.Length - 1];
        }

        wordGameUI.gameObject.SetActive(true);
        wordGameLayer.SetActive(true);
    }

    public void DidTapBackButton()
    {
        // The game UI sets the time scale to 0 while paused, so it is restored here before leaving
        // the game.
        Time.timeScale = 1f;
        mainMenuGO.SetActive(true);
        wordGameUI.ResetEverything();
        wordGameUI.gameObject.SetActive(false);
        wordGameLayer.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void DidTapPlayButton()
    {
        wordGameUI.ResumeGame();
        this.gameObject.SetActive(false);
    }
}
