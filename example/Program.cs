/*
 * Reads the level key and an optional "ride" from the arguments and builds the level scene. It
 * then applies one command per input line and prints the scene's status after each, until the
 * level scene ends or input runs out.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: plays the engine's part for one run of the level, reading a player's input line by line.
if (args.Length < 1 || !int.TryParse(args[0], out int key))
{
    Console.WriteLine("usage: dotnet run --project example -- KEY [ride]   (KEY: the saved level key, 1-10)");
    return 1;
}
// The key is saved before the scene is built, since Build reads it to pick the level root.
PlayerPrefs.SetInt("key", key);
var scene = new LevelScene(args.Length > 1 && args[1] == "ride");
scene.Frame();
Console.WriteLine(scene.Status());
string line;
while (!scene.Ended && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string argument = words.Length > 1 ? words[1] : "";
    switch (words.Length > 0 ? words[0] : "")
    {
        case "wait":
            // Parsed in invariant culture, so "0.5" works; text that is not a number throws.
            scene.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
            break;
        case "click":
            if (!scene.Click(argument))
                Console.WriteLine("the button " + argument + " isn't shown");
            break;
        case "enter":
            scene.Trigger("OnTriggerEnter", argument == "vehicle");
            break;
        case "exit":
            scene.Trigger("OnTriggerExit", argument == "vehicle");
            break;
        case "key":
            // Any argument other than "0" means Alpha1.
            scene.Key(argument == "0" ? KeyCode.Alpha0 : KeyCode.Alpha1);
            break;
        case "watch":
            scene.Watch();
            break;
        default:
            Console.WriteLine("commands: wait S | click NAME | enter [vehicle] | exit [vehicle] | key 0|1 | watch");
            continue;
    }
    Console.WriteLine(scene.Status());
}
return 0;
