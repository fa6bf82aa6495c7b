// The start: loads the menu, then plays from typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Any argument equal to PlatformSpawn switches Level01 to falling platforms.
Game.Register(Array.IndexOf(args, "PlatformSpawn") >= 0);
SceneManager.LoadScene("Start");
// One frame loads the pending Start scene and runs its Awake and Start before the first command is
// read.
Engine.Step();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A line that does not have exactly two words gets an empty command and falls to the usage
    // message.
    string command = words.Length == 2 ? words[0] : "";
    string value = words.Length == 2 ? words[1] : "";
    switch (command)
    {
        // The when guards send a failed click or a failed parse to default as well.
        case "click" when Game.Click(value):
            break;
        case "press" when Enum.TryParse(value, out KeyCode key):
            Input.Press(key);
            break;
        case "release" when Enum.TryParse(value, out KeyCode key):
            Input.Release(key);
            break;
        // The invariant culture makes 0.5 parse the same way in every locale. Only wait prints a
        // status line.
        case "wait" when float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
            Game.Wait(seconds);
            Console.WriteLine(Game.Status());
            break;
        default:
            Console.WriteLine($"cannot do \"{line}\": it takes click LoadGame|Restart (on a menu), press KEY, release KEY (W, A, S, D, UpArrow, ...) or wait SECONDS");
            break;
    }
}
