using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts a word-game round down in scaled time, so it halts while the game is paused, and shows the
/// whole seconds left.
/// </summary>
public class DogeTimer : MonoBehaviour
{
    public bool isRunning;
    public Text timerText;

    private float timeLeft;

    public void StartTimer(float seconds)
    {
        timeLeft = seconds;
        isRunning = true;
        ShowTimeLeft();
    }

    /// <summary>
    /// Exactly 0 once the time has run out, as WordGameUI compares it with 0.
    /// </summary>
    public float TimeLeft()
    {
        return timeLeft;
    }

    private void Update()
    {
        if (isRunning)
        {
            timeLeft = Mathf.Max(timeLeft - Time.deltaTime, 0);
            ShowTimeLeft();
        }
    }

    private void ShowTimeLeft()
    {
        timerText.text = Mathf.CeilToInt(timeLeft).ToString();
    }
}
