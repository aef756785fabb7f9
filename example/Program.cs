/*
 * Loads the Game scene, runs one frame and prints a status, then answers each input line. "fields
 * <type>" lists the field names TypeUtility finds on that type. "<seconds> <horizontal> <vertical>
 * [buttons]" sets the axes, holds just the named buttons and runs the game that long at 60 frames
 * a second. Anything else is reported as unreadable and gets no status.
 */
using System;
using System.Globalization;
using System.Linq;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: loads the game, feeds the keyboard from standard input a line at a
/// time and prints what a player would see.
/// </summary>
public static class Program
{
    private static readonly string[] Buttons = { "Fire1", "Fire2", "Fire3" };

    public static void Main()
    {
        // Invariant culture makes float.TryParse and the 0.00 formats use a dot whatever the
        // machine's settings, so "0.5" reads as a half.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Register must run before the first frame so that the pending name "Game" has a builder
        // to load.
        Scenes.Register();
        SceneManager.LoadScene("Game");
        Engine.Frame(1 / 60f);
        Console.WriteLine(Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "fields")
            {
                var type = TypeUtility.GetTypeByName(words[1]);
                Console.WriteLine(type == null
                    ? $"no such type: {words[1]}"
                    : $"fields: {string.Join(" ", TypeUtility.GetFields(type).Select(f => f.Name))}");
            }
            else if (words.Length >= 3 && float.TryParse(words[0], out var seconds) && float.TryParse(words[1], out var horizontal)
                     && float.TryParse(words[2], out var vertical) && words.Skip(3).All(Buttons.Contains))
            {
                Input.Axes["Horizontal"] = horizontal;
                Input.Axes["Vertical"] = vertical;
                // Clearing first releases any button not named on this line; a repeated name
                // simply stays held once.
                Input.Held.Clear();
                Input.Held.UnionWith(words.Skip(3));
                // Seconds become whole frames: 0.5 gives 30, 0.01 gives 0.6 which rounds to 1, and
                // 0 or less runs none.
                for (var frame = 0; frame < Math.Round(seconds * 60); frame++)
                    Engine.Frame(1 / 60f);
            }
            else
            {
                Console.WriteLine($"cannot read: {line}");
                continue;
            }

            Console.WriteLine(Status());
        }
    }

    private static string Status()
    {
        // Only the Menu scene has a HighScore, so finding one tells which scene is loaded.
        var menu = Object.FindObjectOfType<HighScore>();
        if (menu)
            return $"scene=Menu highscore={menu.GetComponent<Text>().text}";

        var dog = Object.FindObjectOfType<Doggy>();
        var owner = Object.FindObjectOfType<Owner>();
        var mouse = Object.FindObjectOfType<Mouse>();
        var bar = Object.FindObjectOfType<StaminaBar>();
        var end = Object.FindObjectOfType<EndgameUI>();
        var tile = TileUtility.GetTileAtPosition(dog.transform.position);
        var color = bar.Fill.color;
        var barText = color == bar.colorReady ? "ready" : color == bar.colorCharging ? "charging" : color == bar.colorBlink ? "blink" : color.ToString();

        return $"t={Time.timeSinceLevelLoad:0.00} dog={Place(dog)} layers={(tile ? tile.layers.Count.ToString() : "-")} " +
               $"energy={dog.BoostEnergy:0.00} boosting={dog.Boosting} bar={barText} owner={Place(owner)} mouse={Place(mouse)} " +
               $"show={mouse.animator.GetBool(Animator.StringToHash("Show"))} bleeps={mouse.sonarBleep.playCount} " +
               $"decal={dog.GetComponent<DecalDetection>().AnyDetected}" + (end ? $" end={end.text.text}" : "");
    }

    private static string Place(Component component)
    {
        return $"{component.transform.position.x:0.00},{component.transform.position.z:0.00}";
    }
}
