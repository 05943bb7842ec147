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
    static readonly Dictionary<string, (string button, float value)> keys = new Dictionary<string, (string, float)> {
        ["right"] = ("Horizontal", 1), ["left"] = ("Horizontal", -1), ["up"] = ("Vertical", 1), ["jump"] = ("Jump", 1), ["wait"] = (null, 0)
    };

    public static void Main() {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.scenes.Add(() => { Level.Build(); Console.WriteLine("scene 0 loaded"); });
        Engine.Load(0);
        foreach (Component zone in new Component[] { Level.game.interactableTrees[0], Level.game.interactableTrees[1], Level.opening, Level.closing, Level.arrowTrap, Level.hazard }) {
            Console.WriteLine($"{zone.gameObject.name} at x {zone.transform.position.x}, {zone.transform.localScale.x} wide");
        }
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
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
                Level.game.ReloadLevelImmediate();
            } else {
                Console.WriteLine($"unknown command: {words[0]}");
                continue;
            }
            Level.Run(seconds);
            Show();
        }
    }

    static void Show() {
        GameController game = Level.game;
        Rect upper = game.cameraUpper.GetComponent<Camera>().rect, lower = game.cameraLower.GetComponent<Camera>().rect;
        List<GameObject> waves = Engine.objects.Where(o => o.GetComponent<WhiteWaterWave>() != null).ToList();
        Console.WriteLine($"t {Time.time:0.00} upper hero {game.playerUpper.position} z-rot {game.playerUpper.eulerAngles.z:0}"
            + $" | lower hero {game.playerLower.position} z-rot {game.playerLower.eulerAngles.z:0}"
            + $" | upper camera y {upper.y:0.00} h {upper.height:0.00} | lower camera y {lower.y:0.00} h {lower.height:0.00} {(game.cameraLower.gameObject.activeSelf ? "on" : "off")}");
        Console.WriteLine("slides " + string.Join(" ", Enumerable.Range(0, 4).Where(i => game.IntroGameObjects[i].activeSelf).Select(i => $"{i} {game.IntroGameObjects[i].transform.position}"))
            + string.Concat(game.interactableTrees.Select(tree => $" | {tree.gameObject.name}: button {(tree.buttonFire.activeSelf ? "shown" : "hidden")},"
                + $" fire {(tree.particleFire.activeSelf ? "on" : "off")}, {tree.fullSizeTrees.Count(t => t.activeSelf)} trees standing"))
            + $" | arrow {(Level.arrowTrap.arrowAnim.triggers.Contains("Shoot") ? "shot" : "ready")} | waves {waves.Count}"
            + (waves.Count > 0 ? $", first at {waves[0].transform.position}" : ""));
    }
}
