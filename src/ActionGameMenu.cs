/*
 * Shows the pause menu. On each enable it reads the saved high score, picks a rank name, shows the
 * trophy at 100 or more and keeps the game layer and UI active. Its buttons either go back to the
 * main menu or hide the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActionGameMenu : MonoBehaviour
{
    public GameObject mainMenuGO;
    public ActionGameUI actionGameUI;
    public GameObject actionGameLayer;
    public GameObject trophyImage;
    public Text HighScoreLabel;
    public Text RankLabel;
    public string[] ranks = { "wimp", "doge trainee", "very skill", "woofer", "so amaze", "supreme woofer" };
    private int HighScore = 1;
    private List<int> rankThresholds = new List<int> { 2, 25, 50, 75, 100 };

    private void OnEnable()
    {
        HighScore = PlayerPrefs.GetInt(actionGameUI.HighScoreString, 1);
        HighScoreLabel.text = "High Score: " + HighScore.ToString();
        // The first threshold above the score picks the rank: a score of 1 gives wimp and 30 gives
        // very skill. Scores of 100 and up fall through to the last rank below.
        for(int i=0; i<rankThresholds.Count; i++)
        {
            if(HighScore < rankThresholds[i])
            {
                RankLabel.text = "Rank: " + ranks[i];
                break;
            }
        }
        if (HighScore >= rankThresholds[rankThresholds.Count-1])
        {
            RankLabel.text = "Rank: " + ranks[ranks.Length - 1];
        }

        actionGameLayer.SetActive(true);
        actionGameUI.gameObject.SetActive(true);

        if (HighScore >= 100)
        {
            trophyImage.SetActive(true);
        }
        else
        {
            trophyImage.SetActive(false);
        }
    }

    public void DidTapBackButton()
    {
        mainMenuGO.SetActive(true);
        actionGameLayer.SetActive(false);
        actionGameUI.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void DidTapPlayButton()
    {
        actionGameUI.ResumeGame();
        this.gameObject.SetActive(false);
    }
}
