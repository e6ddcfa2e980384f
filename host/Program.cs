using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: plays the engine's part. It loads the first scene (the title, or the scene named on the
// command line), runs frames at 60 per second of game time and reads typed commands (see Commands).
public static class Program
{
    public static int Main (string[] args)
    {
        Host.Setup();
        PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Title");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line))
            {
                break;
            }
        }
        return 0;
    }
}
