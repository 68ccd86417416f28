/*
 * Tests the Define screen and the main menu by tapping and typing on a started game. A typed word
 * becomes the title in lower case and without its "!", with five Doge definitions drawn from the
 * word dictionary. An unknown word brings an error prompt, and OK with empty input leaves the
 * screen as it was. IsDogeDefinitionOf accepts a line that is a stock exclamation, or a known
 * prefix followed by one of the words' dictionary definitions. Later tests cover Refresh, hiding
 * the UI, and the menu's layout and navigation.
 */
using System.Collections.Generic;
using System.Linq;
using Doge;
using Xunit;

public class DefineTests
{
    /// <summary>
    /// For "cat dog" a definition of either word passes; the prefix must match the start exactly,
    /// and the rest must be a whole dictionary entry.
    /// </summary>
    static bool IsDogeDefinitionOf(string def, params string[] words) =>
        def == "wow" || def == "so amaze" ||
        Utils.wordPrefixes.Any(p => def.StartsWith(p) && words.Any(w => Utils.defsForWord(w).Contains(def.Substring(p.Length))));

    [Fact]
    public void DefineShowsTheTitleAndFiveDogeDefinitions()
    {
        var s = Game.Start();
        s.Do("tap Define");
        Assert.Contains("texts: Wow | Enter a word and see how Doge describes it!", s.Screen());
        s.Do("type Cat!", "tap OK");
        Assert.Equal("cat", s.defineUI.TitleText.text);
        Assert.Equal(5, s.Defs().Length);
        Assert.All(s.Defs(), d => Assert.True(IsDogeDefinitionOf(d, "cat"), d));
        Assert.DoesNotContain("input:", s.Screen());

        s.Do("tap Define", "type cat dog", "tap OK");
        Assert.Equal("cat dog", s.defineUI.TitleText.text);
        Assert.All(s.Defs(), d => Assert.True(IsDogeDefinitionOf(d, "cat", "dog"), d));

        // A word with two definitions shows just those two, whatever the 1-in-10 "wow" roll gives.
        Utils.WordDictionary()["pup"] = new List<string> { "smol", "floof" };
        try
        {
            for (int i = 0; i < 30; i++)
            {
                s.Do("tap Define", "type pup", "tap OK");
                // Keeps each line after its first space and sorts the lines, so each of the two
                // definitions must appear exactly once, in any order, across 30 tries.
                Assert.Equal(new[] { "floof", "smol" }, s.Defs().Select(d => d.Substring(d.IndexOf(' ') + 1)).OrderBy(d => d));
            }
        }
        finally
        {
            // Removes the added entry even when an assertion fails, so it does not reach other
            // tests that read the same dictionary.
            Utils.WordDictionary().Remove("pup");
        }
    }

    [Fact]
    public void AnUnknownWordAsksForANewOneAndEmptyInputDoesNothing()
    {
        var s = Game.Start();
        s.Do("tap Define", "type xyzzy", "tap OK");
        // The unknown word leaves the title empty, and the next word typed is defined as usual.
        Assert.Contains("Much Error | Doge doesn't understand \"xyzzy.\" Please try a new word.", s.Screen());
        Assert.Equal("", s.defineUI.TitleText.text);
        s.Do("type dog", "tap OK");
        Assert.Equal("dog", s.defineUI.TitleText.text);
        var defs = s.Defs();

        // OK with nothing typed keeps the title and definitions and closes the input.
        s.Do("tap Define", "tap OK");
        Assert.Equal("dog", s.defineUI.TitleText.text);
        Assert.Equal(defs, s.Defs());
        Assert.DoesNotContain("input:", s.Screen());
    }

    [Fact]
    public void RefreshRerollsTheDefinitionsOfTheWordOnScreen()
    {
        var s = Game.Start();
        s.Do("tap Menu");
        // Refresh is hidden while no word is on screen.
        Assert.False(s.mainMenu.RefreshButton.activeSelf);
        s.Do("tap Back", "tap Define", "type moon", "tap OK", "tap Menu");
        var before = s.Defs();
        // Refresh closes the menu and rolls new definitions for the same word.
        s.Do("tap Refresh");
        Assert.False(s.mainMenu.gameObject.activeSelf);
        Assert.Equal("moon", s.defineUI.TitleText.text);
        Assert.NotEqual(before, s.Defs());
        Assert.All(s.Defs(), d => Assert.True(IsDogeDefinitionOf(d, "moon"), d));
    }

    [Fact]
    public void HideUIHidesTheButtonsUntilTheBackgroundIsTapped()
    {
        var s = Game.Start();
        // While hidden, only Background stays tappable and Define is refused; the first Background
        // tap brings the buttons back, and a second tap leaves them shown.
        s.Do("tap HideUI");
        Assert.True(s.defineUI.IsHidden);
        Assert.EndsWith("buttons: Background", s.Screen());
        Assert.False(s.Run("tap Define"));
        s.Do("tap Background");
        Assert.False(s.defineUI.IsHidden);
        Assert.EndsWith("buttons: Background Menu Define HideUI", s.Screen());
        s.Do("tap Background");
        Assert.False(s.defineUI.IsHidden);
    }

    [Fact]
    public void MainMenuLaysOutItsButtonsAndOpensEachPart()
    {
        var s = Game.Start();
        var menu = s.mainMenu;
        s.Do("tap Menu");
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(menu.RandomButton.activeSelf);
        // Seven buttons, 80 units apart from 590 down to 110.
        Assert.Equal(new[] { 590f, 510, 430, 350, 270, 190, 110 }, menu.Btns.Select(b => b.transform.localPosition.y));

        s.Do("tap WordGame");
        Assert.True(s.wordGameMenu.gameObject.activeSelf);
        Assert.False(s.defineUI.gameObject.activeSelf);
        s.Do("tap Back", "tap ActionGame");
        Assert.True(s.actionGameMenu.gameObject.activeSelf);
        Assert.True(s.actionGameLayer.gameObject.activeSelf);
        s.Do("tap Back", "tap Music");
        Assert.True(menu.MusicMenu.activeSelf);
        Assert.False(s.defineUI.gameObject.activeSelf);
        s.Do("tap Back");
        Assert.True(s.defineUI.gameObject.activeSelf);
        // Purchase replaces the menu; two Backs return to Define with the menu closed.
        s.Do("tap Purchase");
        Assert.True(s.purchaseMenu.gameObject.activeSelf);
        Assert.False(menu.gameObject.activeSelf);
        s.Do("tap Back", "tap Back");
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(s.defineUI.gameObject.activeSelf);
    }
}
