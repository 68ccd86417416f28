// The game's start: builds the scene on the define screen, then reads typed commands from standard
// input (tap NAME, type TEXT, drag X Y, wait SECONDS), runs a frame after each and prints the screen.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PlayerPrefs.UseFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DogeGame", "PlayerPrefs.txt"));
        var scene = Scene.Build();
        scene.Frame();
        Console.WriteLine(scene.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
                continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(scene.Run(line) ? scene.Screen() : "cannot do that now; commands: tap NAME, type TEXT, drag X Y, wait SECONDS");
        }
    }
}
