/*
 * Holds the HUD for the action game and the static currentState that ActionGameLayer and this
 * class both read and switch. It shows the level with a pulse animation, mirrors the hero's health
 * in the heart container and stores the best level in PlayerPrefs. The menu button pauses the
 * game: Playing returns to Virgin to wait for a new drag, while Loser resets at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ActionGameUI : MonoBehaviour
{
    public GameObject actionGameMenu;
    public GameObject descriptionText;
    public GameObject botLeftGo;
    public GameObject topRightGo;
    public GameObject congratsPanel;
    public ActionGameLayer actionGameLayer;
    public Text levelText;
    public HeartContainer heartContainer;
    public string HighScoreString = "ActionGameHighScore";

    public void DebugIncreaseHeartCount(int n)
    {
        heartContainer.IncreaseHeartCount(n);
    }

    public void DebugDecreaseHeartCount(int n)
    {
        heartContainer.DecreaseHeartCount(n);
    }

    public void OnDisable()
    {
        levelText.GetComponent<Animator>().StopPlayback();
        levelText.transform.localScale = Vector3.one;
        // Matches the hearts to the hero's health so they are right when the UI is shown again.
        heartContainer.SetHeartCount(actionGameLayer.dogeHeroHb.dogeHero.currentHealth);
    }
    public void OnDogeOuch()
    {
        heartContainer.DecreaseHeartCount(actionGameLayer.dogeHeroHb.dogeHero.currentHealth);
    }

    public void UpdateLevelText()
    {
        levelText.text = "Level: " + actionGameLayer.currentLevel.ToString();
        levelText.GetComponent<Animator>().Play("LevelPulseAnim");
    }

    public void DidTapMenuButton()
    {
        PauseGame();
        actionGameMenu.SetActive(true);
    }

    public void PauseGame()
    {
        if(currentState == ActionGameState.Playing)
        {
            currentState = ActionGameState.Virgin;
            descriptionText.SetActive(true);
            actionGameLayer.PlayerPressedPause();
        } else if(currentState == ActionGameState.Loser)
        {
            actionGameLayer.ResetGame();
        }
    }

    public void RecordHighScore()
    {
        // Compared against 0 when nothing is saved, so any level counts; the menu shows 1 for that
        // case.
        int HighScore = PlayerPrefs.GetInt(HighScoreString, 0);
        if (actionGameLayer.currentLevel > HighScore)
        {
            PlayerPrefs.SetInt(HighScoreString, actionGameLayer.currentLevel);
        }
    }

    // pause land
    public void ResumeGame()
    {
        
    }

    public void ShowCongratsScreen()
    {
        congratsPanel.SetActive(true);
    }

    public void HideCongratsScreen()
    {
        congratsPanel.SetActive(false);
    }

    /// <summary>
    /// Static, so every instance shares it and it keeps its value across enable and disable; Virgin
    /// is the idle state that DogeDragStarted leaves.
    /// </summary>
    public static ActionGameState currentState = ActionGameState.Virgin;
    public enum ActionGameState { Virgin, Playing, Winner, Loser }
}
