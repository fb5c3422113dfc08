// The start: builds the game's scenes in code, loads "Splash" and runs typed commands from standard input.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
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
