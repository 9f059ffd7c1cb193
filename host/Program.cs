// The start: builds the scene, then runs the frame loop on input lines from standard input.
using System;
using System.Globalization;
using UnityEngine;

// Invariant culture makes float parsing read '.' as the decimal point, and makes the status line
// print it the same way.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// The flag counts wherever it appears among the arguments.
HostScene.Build(Array.IndexOf(args, "--infinite-spawning") >= 0);

string line;
while ((line = Console.ReadLine()) != null) {
    // Text after '#' is dropped and runs of spaces split the words, so blank or comment-only lines
    // are skipped.
    string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;

    // The last word is the value and the words between form the axis name, so "axis Horizontal 1"
    // sets Horizontal to 1.
    if (words[0] == "axis" && words.Length >= 3 && float.TryParse(words[^1], out float value)) {
        Input.SetAxis(string.Join(' ', words[1..^1]), value);
    } else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key)) {
        Input.PressKey(key);
    } else if (words[0] == "mouse" && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y)) {
        Input.mousePosition = new Vector3(x, y, 0);
    } else if (words[0] == "step" && words.Length == 2 && int.TryParse(words[1], out int frames) && frames > 0) {
        for (int frame = 0; frame < frames; frame++) {
            PlayerLoop.RunFrame();
        }
        Console.WriteLine(Status(GameLoop.state));
    } else {
        Console.Error.WriteLine("cannot read: " + line);
    }
}

// Sums the enemies over all active waves and reports time, player, colour meters and zone on one
// line.
static string Status(GameState state)
{
    int enemies = 0;
    foreach (WaveState wave in state.world.activeEnemyWaves) {
        enemies += wave.enemies.Count;
    }
    Vector2 position = state.player.aspect.rigidbody.position;

    return $"t={Time.fixedTime:F2} player=({position.x:F2},{position.y:F2}) health={state.player.health} color={state.player.selectedColor} " +
           $"r={state.world.r.value:F2} g={state.world.g.value:F2} b={state.world.b.value:F2} waves={state.world.activeEnemyWaves.Count} " +
           $"enemies={enemies} projectiles={state.player.projectiles.Count} zone={state.audio.backgroundZoneIndex}";
}
