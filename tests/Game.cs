using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh run of the game for one test: no objects, the same random draws, its own saved state, the printed lines kept.
public class Game
{
    public readonly List<string> Log = new List<string>();

    public Game (string scene = null)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Host.Setup();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Engine.Log = Log.Add;
        if (scene != null)
        {
            SceneManager.LoadScene(scene);
            Engine.Frame();
        }
    }

    public void Do (params string[] commands)
    {
        foreach (string c in commands)
        {
            Commands.Run(c);
        }
    }

    public bool Printed (string part) => Log.Exists(l => l.Contains(part));

    public int Line (string part) => Log.FindIndex(l => l.Contains(part));
}
