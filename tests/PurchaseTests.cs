/*
 * Tests of the purchase menu start a fresh scene, drive it with tap commands and check the screen
 * text, the stored Receipt pref and DefineUI.RandomButtonAvailable. Payment is declined in each
 * test until it sets AppStore.approvesPayment, so a test checks the failure dialog first and then
 * the success path on the same scene.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    [Fact]
    public void TheStoreDeclinesAPurchaseUnlessATestPays()
    {
        // The default platform is LinuxPlayer, where the restore button stays hidden; the restore
        // flow is tested on IPhonePlayer.
        var s = Game.Start();
        s.Do("tap Menu", "tap Purchase");
        Assert.False(s.purchaseMenu.restoreButton.gameObject.activeSelf);
        // The first Purchase tap opens the menu; this second one brings up the confirmation
        // prompt.
        s.Do("tap Purchase");
        Assert.Contains("Purchase Random Button for $0.99?", s.Screen());
        Assert.Contains("Cancel Confirm[Purchase]", s.Screen());
        s.Do("tap Confirm");
        Assert.Contains("texts: Uh oh | Something went wrong", s.Screen());
        Assert.False(s.purchaseMenu.throbber.activeSelf);
        Assert.False(DefineUI.RandomButtonAvailable);
        // A declined payment leaves no receipt behind.
        Assert.Equal("", PlayerPrefs.GetString("Receipt"));
        s.Do("tap OK", "tap Purchase", "tap Cancel");
        Assert.DoesNotContain("Confirm", s.Screen());

        AppStore.approvesPayment = true;
        s.Do("tap Purchase", "tap Confirm");
        Assert.Contains("texts: Woohoo! | Much thank you.", s.Screen());
        Assert.Equal("0-BOOE-20201", PlayerPrefs.GetString("Receipt"));
        Assert.True(DefineUI.RandomButtonAvailable);
        // Once a receipt is stored, purchasing again shows the restored message.
        s.Do("tap OK", "tap Purchase", "tap Confirm");
        Assert.Contains("texts: Congratulations | Purchases much restored. Wow.", s.Screen());
    }

    [Fact]
    public void AnUnreachableStoreShowsAnError()
    {
        // An unreachable store fails before any confirmation prompt is shown.
        var s = Game.Start(storeReachable: false);
        s.Do("tap Menu", "tap Purchase", "tap Purchase");
        Assert.Contains("texts: Much Error | Cannot reach store.", s.Screen());
        Assert.DoesNotContain("Confirm", s.Screen());
    }

    [Fact]
    public void RestoreOnAppleFindsOnlyWhatWasBought()
    {
        var s = Game.Start(RuntimePlatform.IPhonePlayer);
        s.Do("tap Menu", "tap Purchase", "tap Restore");
        Assert.Contains("Restore Previous Purchase? | If you have already purchased the random button with your App Store account", s.Screen());
        s.Do("tap Confirm");
        // Restoring before anything was bought fails and leaves the random button locked.
        Assert.Contains("texts: Uh oh", s.Screen());
        Assert.False(DefineUI.RandomButtonAvailable);

        AppStore.approvesPayment = true;
        // Buys first, so the restore that follows finds the purchase and stops the throbber.
        s.Do("tap OK", "tap Purchase", "tap Confirm", "tap OK", "tap Restore", "tap Confirm");
        Assert.Contains("texts: Congratulations", s.Screen());
        Assert.False(s.purchaseMenu.throbber.activeSelf);
    }

    [Fact]
    public void RandomWordIsOfferedOnceBoughtAndDefinesADictionaryWord()
    {
        var s = Game.Start();
        AppStore.approvesPayment = true;
        // After the purchase, Back returns to the main menu, where the Random button is now
        // active.
        s.Do("tap Menu", "tap Purchase", "tap Purchase", "tap Confirm", "tap OK", "tap Back");
        Assert.True(s.mainMenu.RandomButton.activeSelf);
        s.Do("tap Random");
        Assert.False(s.mainMenu.gameObject.activeSelf);
        // Random leaves the main menu for the define screen, whose title word has dictionary
        // definitions and shows five active definitions.
        Assert.NotNull(Doge.Utils.defsForWord(s.defineUI.TitleText.text));
        Assert.Equal(5, s.Defs().Length);
    }
}
