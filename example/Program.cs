// The start: builds the game's scenes in code, loads "Splash" and runs typed commands from standard input.
// The argument step-tutorial builds the tutorial in its step-by-step mode.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.StepTutorial = Array.IndexOf(args, "step-tutorial") >= 0;
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string printed = Commands.Execute(line);
            if (printed.Length > 0) Console.WriteLine(printed);
        }
    }
}
