/*
 * Tests of the word game and its menus play a scene from Game.Start with tap and wait commands,
 * where a wait runs frames for the given seconds. A round shows three word buttons and the
 * definitions of one of them; Words reads the button labels and Answer finds the right button by
 * stripping a prefix from Utils.wordPrefixes off each definition text and looking it up in
 * Utils.defsForWord. The particle and rank tests drive the layer and PlayerPrefs directly.
 */
using System.Linq;
using Doge;
using UnityEngine;
using Xunit;

public class WordGameTests
{
    /// <summary>
    /// Compared exactly with dogeBG.color: green after a right guess, red after a loss, white once
    /// the next round starts.
    /// </summary>
    static readonly Color White = new Color(1, 1, 1), Green = new Color(0, 1, 0), Red = new Color(1, 0, 0);

    static Scene Play()
    {
        var s = Game.Start();
        s.Do("tap Menu", "tap WordGame", "tap Play");
        return s;
    }

    static string[] Words(Scene s) => s.wordGameUI.DefButtons.Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text).ToArray();

    /// <summary>The button of the word whose definitions are on screen.</summary>
    static int Answer(Scene s) => System.Array.FindIndex(Words(s), w => s.wordGameUI.DefTexts.All(t =>
        Utils.wordPrefixes.Any(p => t.text.StartsWith(p) && Utils.defsForWord(w).Contains(t.text.Substring(p.Length)))));

    [Fact]
    public void AGuessWinsOrLosesAndTheNextRoundFollows()
    {
        var s = Play();
        var ui = s.wordGameUI;
        // All three words are distinct and each has definitions.
        Assert.Equal(3, Words(s).Distinct().Count(w => Utils.defsForWord(w) != null));
        Assert.Equal("10", ui.dogeTimer.timerText.text);

        var answer = Answer(s);
        s.Do("tap Guess" + answer);
        // A right guess scores at once, stops the timer and saves the high score.
        Assert.Equal("Score: 1", ui.ScoreText.text);
        Assert.Equal(Green, ui.dogeBG.color);
        Assert.Equal(1, PlayerPrefs.GetInt(ui.HighScoreString));
        Assert.False(ui.dogeTimer.isRunning);
        // A second tap during the result adds nothing; the green stays through 2.4 s and is white
        // by 2.6 s, when the next round runs its timer.
        s.Do("tap Guess" + answer, "wait 2.4");
        Assert.Equal(1, ui.currentScore);
        Assert.Equal(Green, ui.dogeBG.color);
        s.Do("wait 0.2");
        Assert.Equal(White, ui.dogeBG.color);
        Assert.True(ui.dogeTimer.isRunning);

        var words = Words(s);
        // Picks another of the three buttons, e.g. answer 2 gives button 0.
        s.Do("tap Guess" + (Answer(s) + 1) % 3);
        Assert.Equal(0, ui.currentScore);
        Assert.Equal(Red, ui.dogeBG.color);
        // A loss drops the score to 0 but keeps the saved high score of 1.
        Assert.Equal(1, PlayerPrefs.GetInt(ui.HighScoreString));
        s.Do("wait 2.6");
        Assert.Equal("Score: 0", ui.ScoreText.text);
        Assert.NotEqual(words, Words(s));
    }

    [Fact]
    public void TheTimerLosesTheRoundPausesWithTheMenuAndBackResets()
    {
        var s = Play();
        var ui = s.wordGameUI;
        // Cheat wins a round (high score 1 below); after the 2.6 s pause the new round's timer has
        // run 4 of its 10 s.
        s.Do("tap Cheat", "wait 2.6", "wait 4");
        Assert.Equal("6", ui.dogeTimer.timerText.text);
        // The menu pauses the game: 20 s of frames leave the timer at 6.
        s.Do("tap Menu", "wait 20");
        Assert.Equal("6", ui.dogeTimer.timerText.text);
        Assert.Equal("High Score: 1", s.wordGameMenu.HighScoreLabel.text);
        // With 6 s left, the round is still white at 5.5 s and lost, red, at 6 s.
        s.Do("tap Play", "wait 5.5");
        Assert.Equal(White, ui.dogeBG.color);
        s.Do("wait 0.5");
        Assert.Equal(0, ui.dogeTimer.TimeLeft());
        Assert.Equal(Red, ui.dogeBG.color);
        Assert.Equal(0, ui.currentScore);
        s.Do("wait 2.6");
        Assert.Equal("10", ui.dogeTimer.timerText.text);

        // Leaving from the pause menu puts the time scale back to 1, hides the game and stops the
        // timer.
        s.Do("tap Menu", "tap Back");
        Assert.Equal(1, Time.timeScale);
        Assert.True(s.mainMenu.gameObject.activeSelf);
        Assert.False(ui.gameObject.activeSelf);
        Assert.False(ui.dogeTimer.isRunning);
        s.Do("tap WordGame", "tap Play");
        Assert.True(ui.dogeTimer.isRunning);
        Assert.Equal("10", ui.dogeTimer.timerText.text);
        // A score won before leaving does not carry into the next Play.
        s.Do("tap Cheat", "tap Menu", "tap Back", "tap WordGame", "tap Play");
        Assert.Equal("Score: 0", ui.ScoreText.text);
    }

    [Fact]
    public void EachTenPointsOfScoreHasItsOwnParticles()
    {
        var s = Play();
        var layer = s.wordGameUI.wordGameLayer;
        // Each case gives a score, the particle names it must spawn in order, and how many
        // distinct parents they hang under.
        foreach (var (score, expected, anchors) in new[] {
            (10, "ImplodingStar", 1), (20, "PurpleCloud BlackImplosion WordTwinkle", 1), (30, "FireWork FireWork FireWork", 3),
            (40, "DarkCloud BlueFireWork", 1), (41, "FireWork FireWork FireWork FireWork FireWork", 5) })
        {
            // Particles from earlier cases stay under the layer, so diffing before and after
            // isolates this call's systems.
            var before = layer.GetComponentsInChildren<ParticleSystem>();
            layer.SpawnParticles(score);
            var spawned = layer.GetComponentsInChildren<ParticleSystem>().Except(before).ToList();
            Assert.Equal(expected, string.Join(" ", spawned.Select(p => p.name.Replace("(Clone)", ""))));
            Assert.Equal(anchors, spawned.Select(p => p.transform.parent).Distinct().Count());
            Assert.All(spawned, p => Assert.True(p.isPlaying));
        }
    }

    [Fact]
    public void MenusRankTheSavedHighScore()
    {
        var s = Game.Start();
        // Word game ranks for saved high scores 12 and 100; two Backs return to the main menu.
        foreach (var (score, rank) in new[] { (12, "Rank: doggo"), (100, "Rank: very champion") })
        {
            PlayerPrefs.SetInt(s.wordGameUI.HighScoreString, score);
            s.Do("tap Menu", "tap WordGame");
            Assert.Equal(rank, s.wordGameMenu.RankLabel.text);
            s.Do("tap Back", "tap Back");
        }
        // Action game ranks also toggle the trophy, hidden at 30 and shown at 100.
        foreach (var (score, rank, trophy) in new[] { (30, "Rank: very skill", false), (100, "Rank: supreme woofer", true) })
        {
            PlayerPrefs.SetInt(s.actionGameUI.HighScoreString, score);
            s.Do("tap Menu", "tap ActionGame");
            Assert.Equal(rank, s.actionGameMenu.RankLabel.text);
            Assert.Equal(trophy, s.actionGameMenu.trophyImage.activeSelf);
            s.Do("tap Back", "tap Back");
        }
    }
}
