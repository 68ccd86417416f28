/*
 * Runs one round of a word guessing game. Three random words go on buttons, and shuffled
 * definitions of one of them fill the text fields. A correct tap before the timer ends adds a
 * point, saves the high score and spawns particles. A wrong tap or timeout sets the score to zero.
 * Update then starts a new round through ResumeGame 2.5 seconds after the result. The time scale
 * stays 0 while the component is enabled or the menu is open, and ResumeGame sets it to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Doge;
using UnityEngine;
using UnityEngine.UI;

public class WordGameUI : MonoBehaviour
{
    public GameObject wordGameMenu;
    public WordGameLayer wordGameLayer;

    public SpriteRenderer dogeBG;
    public Text ScoreText;
    public DogeTimer dogeTimer;
    public int currentScore;
    public bool isCountingDown; 
    public string[] randomWords = new string[3];
    public Button[] DefButtons = new Button[3];
    public Text[] DefTexts = new Text[5];
    public string HighScoreString = "WordGameHighScore";

    private WordGameState currentState;
    /// <summary>
    /// Holds -1 until Pick3Words sets it. Guesses are only handled while Playing, which is entered
    /// only after Pick3Words has run.
    /// </summary>
    private int winningIdx = -1;
    private float timeSinceLoss;
    private float timeSinceWin;
    /// <summary>
    /// Seconds the win or loss colour stays up before the next round. Time.time is scaled, so a
    /// pause stretches this delay.
    /// </summary>
    private float timeThreshold = 2.5f;

    public enum WordGameState { 
        Virgin, 
        Playing, 
        Winner, 
        Loser 
    };

    public void OnEnable() 
    { 
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Stops button animations and resets the text colour so the next visit starts from a neutral
    /// look.
    /// </summary>
    public void OnDisable() 
    {
        foreach (var but in DefButtons) {
            but.GetComponentInChildren<Animator>().StopPlayback();
            var text = but.GetComponentInChildren<Text>();
            text.color = Color.black;
        }
    }
    private void Update() {
        // if currently timing...
        if (currentState == WordGameState.Playing && dogeTimer.gameObject.activeSelf && dogeTimer.TimeLeft() == 0) {
            TimerExpired();
        } else if (currentState == WordGameState.Loser && Time.time - timeSinceLoss > timeThreshold) {
            ResumeGame();
        } else if (currentState == WordGameState.Winner && Time.time - timeSinceWin > timeThreshold) {
            ResumeGame();
        }
    }

    public void TimerExpired()
    {
        currentState = WordGameState.Loser;
        currentScore = 0;
        StartLoserTimer();
        dogeBG.color = Color.red;
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void ResetEverything()
    {
        currentState = WordGameState.Virgin;
        currentScore = 0;
        dogeTimer.isRunning = false;
    }

    public void ResumeGame()
    {
        dogeBG.color = Color.white;
        Time.timeScale = 1f;
        ScoreText.text = "Score: " + currentScore.ToString();
        // From Playing this only unpauses and refreshes the score; any other state starts a new
        // round.
        if (currentState == WordGameState.Playing)
        {

        } else if (currentState == WordGameState.Virgin || currentState == WordGameState.Winner || currentState == WordGameState.Loser) {
            Pick3Words();
            StartGameTimer();
            currentState = WordGameState.Playing;
        }
    }

    /// <summary>
    /// The word dictionary must hold at least three words, or the reroll loops below never end.
    /// </summary>
    private void Pick3Words()
    {
        var possibleWords = Utils.WordDictionary().Count;
        var wordsToShuffle = new List<string>();
        var word1Idx = UnityEngine.Random.Range(0, possibleWords);
        var word2Idx = UnityEngine.Random.Range(0, possibleWords);
        var word3Idx = UnityEngine.Random.Range(0, possibleWords);
        while (word2Idx == word1Idx) {
            word2Idx = UnityEngine.Random.Range(0, possibleWords);
        }
        while (word3Idx == word2Idx || word3Idx == word1Idx) {
            word3Idx = UnityEngine.Random.Range(0, possibleWords);
        }
        wordsToShuffle.Add(Utils.WordDictionary().Keys.ElementAt(word1Idx));
        wordsToShuffle.Add(Utils.WordDictionary().Keys.ElementAt(word2Idx));
        wordsToShuffle.Add(Utils.WordDictionary().Keys.ElementAt(word3Idx));

        wordsToShuffle = Utils.ShuffleList(wordsToShuffle);

        // The winner is picked after the shuffle, so its button position is random.
        winningIdx = UnityEngine.Random.Range(0, wordsToShuffle.Count);
        var definitions = Utils.defsForWord(wordsToShuffle[winningIdx]);
        definitions = Utils.ShuffleList(definitions);
        definitions = Utils.AddDogePrefixes(definitions);
        definitions = Utils.ShuffleList(definitions);
        // Buttons and text fields are filled by index. The definitions list needs at least as many
        // entries as DefTexts has, which is five by default.
        for (int i = 0; i < DefButtons.Count(); i++) {
            var str = wordsToShuffle[i];
            DefButtons[i].GetComponentInChildren<Text>().text = str;
        }
        for (int i = 0; i < DefTexts.Count(); i++) {
            DefTexts[i].text = definitions[i];
        }
    }

    private void StartGameTimer()
    {
        dogeTimer.gameObject.SetActive(true);
        dogeTimer.isRunning = true;
        dogeTimer.StartTimer(10);
    }

    private void StartLoserTimer()
    {
        timeSinceLoss = Time.time;
    }

    private void StartWinnerTimer() 
    {
        timeSinceWin = Time.time;
    }

    /// <summary>
    /// Stores the score only if it beats the saved value; WordGameMenu reads the same key.
    /// </summary>
    public void RecordHighScore() {
        var currHighScore = PlayerPrefs.GetInt(HighScoreString, 0);
        if (currentScore > currHighScore) {
            PlayerPrefs.SetInt(HighScoreString, currentScore);
        }
    }

    public void SpawnParticles()
    {
        wordGameLayer.SpawnParticles(currentScore);
    }

    public void DidTapGuess(int idx)
    {
        if (currentState == WordGameState.Playing) {
            dogeTimer.isRunning = false;

            // The correct button flashes whether the guess was right or wrong.
            DefButtons[winningIdx].GetComponent<Animator>().Play("WhiteFlash");

            if (idx == winningIdx) {
                currentState = WordGameState.Winner;
                // The score is raised before the high score is saved and before particles spawn,
                // so both see the new value.
                currentScore = currentScore + 1;
                RecordHighScore();
                ScoreText.text = "Score: " + currentScore.ToString();
                dogeBG.color = Color.green;
                SpawnParticles();
                StartWinnerTimer();
            } else {
                currentState = WordGameState.Loser;
                currentScore = 0;
                StartLoserTimer();
                dogeBG.color = Color.red;
            }
        }
    }

    public void DidTapMenu()
    {
        PauseGame();
        wordGameMenu.SetActive(true);
    }

    public void DidTapCheat()
    {
        // Passes the winning index, so this always scores as a correct guess.
        DidTapGuess(winningIdx);
    }
}
