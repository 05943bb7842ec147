/*
 * Runs the level as a console game: it registers Level.Build as scene 0, loads it, lists the
 * trigger zones, then reads commands until input ends. Each accepted command replaces the held
 * input through Engine.Press, runs the level for the given time and prints its state through Show,
 * while a rejected command prints a message and lets no time pass.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the level from standard input: each line is a command held for some seconds (1 by default),
/// each a new press: right, left, up, jump, wait; fire and restart click the level's buttons.
/// </summary>
public static class Program {
    /// <summary>
    /// A null button, as for wait, releases all input; the value is what Input.GetAxis then returns
    /// for that button.
    /// </summary>
    static readonly Dictionary<string, (string button, float value)> keys = new Dictionary<string, (string, float)> {
        ["right"] = ("Horizontal", 1), ["left"] = ("Horizontal", -1), ["up"] = ("Vertical", 1), ["jump"] = ("Jump", 1), ["wait"] = (null, 0)
    };

    public static void Main() {
        // Invariant culture makes float.TryParse read "0.5" and the output print decimal points
        // alike on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.scenes.Add(() => { Level.Build(); Console.WriteLine("scene 0 loaded"); });
        Engine.Load(0);
        // Lists each object with a BoxCollider, that is each trigger zone, with its centre x and
        // its scale as its width.
        foreach (GameObject zone in Engine.objects.Where(o => o.GetComponent<BoxCollider>() != null)) {
            Console.WriteLine($"{zone.name} at x {zone.transform.position.x}, {zone.transform.localScale.x} wide");
        }
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A missing or unreadable time falls back to 1 second: "jump 0.3" holds Jump for 15
            // frames, "jump x" for 50.
            float seconds = words.Length > 1 && float.TryParse(words[1], out float given) ? given : 1;
            if (keys.TryGetValue(words[0], out var key)) {
                Engine.Press(key.button, key.value);
            } else if (words[0] == "fire" && Level.game.interactableTrees.Any(tree => tree.buttonFire.activeSelf)) {
                Engine.Press(null, 0);
                Level.game.BurnDownTrees();
            } else if (words[0] == "fire") {
                Console.WriteLine("no fire button is shown");
                continue;
            } else if (words[0] == "restart") {
                Engine.Press(null, 0);
                // The reload takes effect at the end of the first frame that Level.Run then plays.
                Level.game.ReloadLevelImmediate();
            } else {
                Console.WriteLine($"unknown command: {words[0]}");
                continue;
            }
            Level.Run(seconds);
            Show();
        }
    }

    /// <summary>
    /// Prints one line with hero positions, z rotations and view rects, and one with the shown
    /// slides, each tree's button, fire and standing trees, the arrow trigger and the live waves.
    /// </summary>
    static void Show() {
        GameController game = Level.game;
        Rect upper = game.cameraUpper.GetComponent<Camera>().rect, lower = game.cameraLower.GetComponent<Camera>().rect;
        List<GameObject> waves = Engine.objects.FindAll(o => o.GetComponent<WhiteWaterWave>() != null);
        Console.WriteLine($"t {Time.time:0.00} heroes {game.playerUpper.position} z-rot {game.playerUpper.eulerAngles.z:0}, {game.playerLower.position} z-rot {game.playerLower.eulerAngles.z:0}"
            + $" | upper view y {upper.y:0.00} h {upper.height:0.00}, lower h {lower.height:0.00} {(game.cameraLower.gameObject.activeSelf ? "on" : "off")}");
        Console.WriteLine("shown:" + string.Concat(game.IntroGameObjects.Where(s => s.activeSelf).Select(s => $" {s.name} {s.transform.position}"))
            + string.Concat(game.interactableTrees.Select(t => $" | {t.gameObject.name}: button {t.buttonFire.activeSelf}, fire {t.particleFire.activeSelf}, {t.fullSizeTrees.Count(f => f.activeSelf)} standing"))
            + $" | arrow shot {Level.arrowTrap.arrowAnim.triggers.Contains("Shoot")} | waves {waves.Count} {waves.FirstOrDefault()?.transform.position}");
    }
}
