using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state (time, prefs, resources) and the game's statics are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// <summary>The example's scene after its first frame, with fresh prefs and store and a fixed seed.</summary>
    public static Scene Start(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool storeReachable = true)
    {
        var prefs = Path.Combine(Path.GetTempPath(), "doge-tests-PlayerPrefs.txt");
        File.Delete(prefs);
        PlayerPrefs.UseFile(prefs);
        AppStore.Reset();
        AppStore.reachable = storeReachable;
        Application.platform = platform;
        ActionGameUI.currentState = ActionGameUI.ActionGameState.Virgin;
        DefineUI.RandomButtonAvailable = false;
        var scene = Scene.Build();
        scene.Frame();
        Random.InitState(7);
        return scene;
    }

    public static void Do(this Scene scene, params string[] commands)
    {
        foreach (var command in commands)
            Assert.True(scene.Run(command), command);
    }

    public static string[] Defs(this Scene scene) => scene.defineUI.DefTexts.Where(t => t.IsActive()).Select(t => t.text).ToArray();

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    public static void Until(this Scene scene, System.Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
            scene.Frame();
        Assert.True(condition());
    }
}
