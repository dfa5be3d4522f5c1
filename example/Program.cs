// Starts the game on the title scene, then plays it from standard input, one command a line: a
// number lets that many seconds pass at 60 frames a second; any other word presses that button
// or key for one frame. Prints the screen after each line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Start");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                Engine.Run(seconds);
            }
            else
            {
                Engine.Press(line);
                Engine.Frame();
            }
            Console.WriteLine(Scenes.Describe());
        }
    }
}
