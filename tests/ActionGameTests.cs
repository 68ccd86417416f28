/*
 * Drives the action game with scripted taps, drags and waits on a freshly started game. It checks
 * the play states, hearts, levels, saved high score, spawn patterns and flying texts. Play opens
 * the action game and then overwrites the layer's current level, so a test can begin just before a
 * milestone such as 12 or 100. Meet steers the doge into the path of oncoming movers of one type
 * until a condition holds. Hearts counts the heart objects the UI shows as active.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static ActionGameUI.ActionGameState;

public class ActionGameTests
{
    /// <summary>
    /// Sets currentLevel only after the three taps, so the chosen level is in place before the
    /// first drag starts play; one level-up from Play(11) gives 12.
    /// </summary>
    static Scene Play(int level = 1)
    {
        var s = Game.Start();
        s.Do("tap Menu", "tap ActionGame", "tap Play");
        s.actionGameLayer.currentLevel = level;
        return s;
    }

    /// <summary>
    /// Counts active hearts only, so a heart that is deactivated rather than removed drops out of
    /// the count.
    /// </summary>
    static int Hearts(Scene s) => s.actionGameUI.heartContainer.hearts.Count(h => h.activeSelf);

    /// <summary>Keeps dragging the doge, low on the screen, into the way of movers of type T until the condition holds.</summary>
    static void Meet<T>(Scene s, System.Func<bool> condition) where T : Component
    {
        s.Until(() =>
        {
            // Finds the first mover of type T less than 30 pixels above the bottom of the screen,
            // where a default vector means none. Movers rise while playing, as the first test's
            // enemy shows, so the doge is dragged to that mover's x at y 60, just above it.
            var below = Object.FindObjectsOfType<T>().Select(m => s.camera.WorldToScreenPoint(m.transform.position)).FirstOrDefault(p => p.y < 30);
            if (below != default)
                s.Do(System.FormattableString.Invariant($"drag {below.x} 60"));
            return condition();
        }, 8);
    }

    [Fact]
    public void ADragStartsPlayLevelsRiseAndMenuPauses()
    {
        var s = Play();
        var layer = s.actionGameLayer;
        // While the state is Virgin, three seconds pass with no portal spawned and no change of
        // state.
        s.Do("wait 3");
        Assert.Equal(Virgin, ActionGameUI.currentState);
        Assert.Empty(layer.spawnPoolGO.GetComponentsInChildren<SpawnPortal>());
        // The first drag starts play and places the doge at screen (270, 300), as the screen dump
        // shows.
        s.Do("drag 270 300");
        Assert.Equal(Playing, ActionGameUI.currentState);
        Assert.False(s.actionGameUI.descriptionText.activeSelf);
        Assert.True(layer.twinkleSystems[0].isPlaying);
        Assert.Contains("doge: (270, 300)", s.Screen());
        // 2.1 seconds of play is enough for one level-up: the level text reads 2, the high score
        // is saved as 2 and one flying text appears.
        s.Do("wait 2.1");
        Assert.Equal("Level: 2", s.actionGameUI.levelText.text);
        Assert.Equal(2, PlayerPrefs.GetInt(s.actionGameUI.HighScoreString));
        Assert.Single(layer.GetComponentsInChildren<FlyingText>());

        s.Until(() => Object.FindObjectsOfType<DogeEnemy>().Any(), 3);
        var enemy = Object.FindObjectsOfType<DogeEnemy>()[0].transform;
        // Menu returns to Virgin, where a drag is refused and movers freeze: the enemy's y stays
        // the same over 2 seconds and the level is kept.
        s.Do("tap Menu");
        Assert.Equal(Virgin, ActionGameUI.currentState);
        Assert.False(s.Run("drag 100 300"));
        var y = enemy.position.y;
        s.Do("wait 2");
        Assert.Equal(y, enemy.position.y);
        Assert.Equal("Level: 2", s.actionGameUI.levelText.text);
        // Play and a drag resume from level 2, and the enemy moves up again.
        s.Do("tap Play", "drag 100 300", "wait 0.2");
        Assert.Equal(Playing, ActionGameUI.currentState);
        Assert.True(enemy.position.y > y);
    }

    [Fact]
    public void HitsTakeHeartsUntilTheDogeDiesAndTheRunResets()
    {
        var s = Play();
        var hero = s.actionGameLayer.dogeHeroHb.dogeHero;
        s.Do("drag 270 300");
        // One hit per pass: health and then the active heart count, read after the 0.6-second
        // wait, follow the loop value 2, 1, 0.
        for (int health = 2; health >= 0; health--)
        {
            Meet<DogeEnemy>(s, () => hero.currentHealth == health);
            // Dragging the doge up to y 700 moves it out of the path before the wait.
            s.Do("drag 270 700", "wait 0.6");
            Assert.Equal(health, Hearts(s));
        }
        Assert.Equal(Loser, ActionGameUI.currentState);
        Assert.Empty(Object.FindObjectsOfType<DogeEnemy>());
        Assert.All(s.actionGameLayer.twinkleSystems, t => Assert.False(t.isPlaying));
        // After 1.5 seconds as Loser the run resets: Virgin, 3 health and hearts, level 1, and the
        // doge back at (270, 480), the centre of the 540 x 960 screen.
        s.Do("wait 1.5");
        Assert.Equal(Virgin, ActionGameUI.currentState);
        Assert.Equal(3, hero.currentHealth);
        Assert.Equal(3, Hearts(s));
        Assert.Equal("Level: 1", s.actionGameUI.levelText.text);
        Assert.Contains("doge: (270, 480)", s.Screen());
    }

    [Fact]
    public void AHeartPickupAtLevelTwelveAddsAHeart()
    {
        // From level 11, with the doge low at y 700, the first level-up reaches 12; Meet then
        // steers into the pickup until health goes from 3 to 4.
        var s = Play(11);
        var hero = s.actionGameLayer.dogeHeroHb.dogeHero;
        s.Do("drag 270 700");
        Meet<PIckup>(s, () => hero.currentHealth == 4);
        Assert.Equal(12, s.actionGameLayer.currentLevel);
        Assert.Empty(Object.FindObjectsOfType<PIckup>());
        // The fourth heart shows after the wait, and the collect explosion stays under the enemy
        // pool.
        s.Do("wait 0.6");
        Assert.Equal(4, Hearts(s));
        Assert.Contains(s.actionGameLayer.enemyPoolGO.GetComponentsInChildren<ParticleSystem>(), p => p.name == "HealthCollectExplosion(Clone)");
    }

    [Fact]
    public void LevelHundredWinsThroughTheEarthToTheCongratsPanel()
    {
        // From level 99 one level-up reaches 100, which wins; that saves 100 as the high score,
        // hides the game UI, clears the enemies and starts the layer's audio.
        var s = Play(99);
        var layer = s.actionGameLayer;
        s.Do("drag 270 300");
        s.Until(() => ActionGameUI.currentState == Winner, 7);
        Assert.Equal(100, PlayerPrefs.GetInt(s.actionGameUI.HighScoreString));
        Assert.False(s.actionGameUI.gameObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<DogeEnemy>());
        Assert.True(layer.GetComponent<AudioSource>().isPlaying);
        // 3.2 seconds later the doge is hidden and a firework sits directly under the layer; a
        // second more brings the congrats panel with the run already back to Virgin and 3 hearts.
        s.Do("wait 3.2");
        Assert.False(layer.dogeHeroHb.gameObject.activeSelf);
        Assert.Contains(layer.GetComponentsInChildren<ParticleSystem>(), p => p.name == "FireWork(Clone)" && p.transform.parent == layer.transform);
        s.Do("wait 1");
        Assert.True(s.actionGameUI.congratsPanel.activeInHierarchy);
        Assert.Equal(Virgin, ActionGameUI.currentState);
        Assert.True(layer.dogeHeroHb.gameObject.activeSelf);
        Assert.Equal(3, Hearts(s));
        s.Do("tap OK");
        Assert.False(s.actionGameUI.congratsPanel.activeSelf);
    }

    [Fact]
    public void MilestoneLevelsShowTheirFlyingTexts()
    {
        var s = Play();
        var layer = s.actionGameLayer;
        // Each pair is a level and its accepted texts split on '|'; "wow|" splits into "wow" and
        // an empty string, so level 7 may show either.
        foreach (var (level, texts) in new[] { (5, "much progress"), (10, "such great"), (100, "very win"), (7, "wow|") })
        {
            layer.currentLevel = level;
            layer.SpawnFlyingText();
            Assert.Contains(layer.GetComponentsInChildren<FlyingText>().Last().text.text, texts.Split('|'));
        }
        // Every flying text is gone 1.6 seconds later.
        s.Do("wait 1.6");
        Assert.Empty(layer.GetComponentsInChildren<FlyingText>());
    }

    [Fact]
    public void EachLevelSpawnsItsPattern()
    {
        // Each case starts a fresh game and checks how many portals the first spawn brings, and
        // their colour by the clone's name.
        foreach (var (level, count, portal) in new[] { (1, 1, "Blue"), (10, 2, "Yellow"), (15, 35, "Blue"), (30, 20, "Yellow"), (40, 3, "Red"), (50, 80, "Red") })
        {
            var s = Play(level);
            var pool = s.actionGameLayer.spawnPoolGO;
            s.Do("drag 270 700");
            s.Until(() => pool.GetComponentsInChildren<SpawnPortal>().Any(), 3);
            var spawned = pool.GetComponentsInChildren<SpawnPortal>();
            Assert.Equal(count, spawned.Length);
            Assert.All(spawned, p => Assert.Equal("SpawnPortal" + portal + "(Clone)", p.name));
        }
    }
}
