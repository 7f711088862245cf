// The engine's part: builds the scene, feeds the commands typed on standard input, one a line, and
// prints after each what the screen shows.
using System;
using System.Globalization;
using UnityEngine;

// Builds the scene, runs one frame so the components get Start, and prints the screen; then each
// input line is one command, and each accepted command is followed by "--" and the screen again.
var scene = new Scene();
Engine.Frame();
Console.Write(Scene.screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Parses word i with the invariant culture; a missing word throws IndexOutOfRangeException,
    // which is caught below like a bad number.
    float arg(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
    try
    {
        switch (w[0])
        {
            case "down": Engine.Press(arg(1), arg(2)); Engine.Frame(); break;
            case "move": Engine.Move(arg(1), arg(2)); Engine.Frame(); break;
            case "up": Engine.Release(); Engine.Frame(); break;
            case "wait": Engine.Run(arg(1)); break;
            case "press":
                if (!scene.press(w[1]))
                    Console.WriteLine("no button shown: " + w[1]);
                break;
            case "pause": Engine.Focus(false); break;
            case "resume": Engine.Focus(true); break;
            case "quit": Engine.Quit(); return;
            default: throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        // An empty line lands here too, since w is then empty and w[0] throws.
        Console.WriteLine("unknown command: " + line);
        continue;
    }
    Console.WriteLine("--");
    Console.Write(Scene.screen());
}
Engine.Quit();
