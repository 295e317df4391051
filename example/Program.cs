using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the menu scene and runs the game on the commands read from standard input,
/// one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        Engine.BuildScene = Scenes.Build;
        SceneManager.LoadScene(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine("'" + line + "' is not a command");
    }

    static bool Run(string[] words)
    {
        string argument = words.Length > 1 ? words[1] : null;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "frames" when words.Length == 2 && int.TryParse(argument, out int count):
                for (int i = 0; i < count && !quit; i++)
                    Engine.Frame();
                return true;
            case "press" when words.Length == 2:
            case "release" when words.Length == 2:
                Input.SetButton(argument, words[0] == "press");
                return true;
            case "axis" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                Input.SetAxis(argument, value);
                return true;
            case "click" when words.Length == 2:
                GameObject.Find("UIManager").SendMessage(argument);
                return true;
            case "show" when words.Length == 1:
                Console.Write(Engine.View());
                return true;
        }
        return false;
    }
}
