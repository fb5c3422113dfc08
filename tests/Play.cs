// The shared test fixture: builds a scene with the start's own code and drives it with its commands.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Every line the game logged since Start.</summary>
    public static readonly List<string> Log = new List<string>();

    /// <summary>A fresh run: no objects, no PlayerPrefs but what saved writes, then scene loaded and two frames.</summary>
    public static void Start(string scene = "GamePlay", Action saved = null)
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        saved?.Invoke();
        Log.Clear();
        Host.Output = Log.Add;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Host.Run(0.04f);
    }

    public static string Do(string line)
    {
        return Commands.Execute(line);
    }
}
