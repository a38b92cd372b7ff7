// Runs scene 0 on typed commands, one a line, and prints the game's state after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Each command runs at least one frame before the state is printed, so even start, restart and
    /// volume advance the game by 0.02 seconds.
    /// </summary>
    const string Help = "commands: start | move H V S | wait S | volume V | restart";

    public static void Main()
    {
        Scene0.Build();
        Engine.Run(0);
        Console.WriteLine(Status());
        // The loop ends when input ends. A rejected line prints this help text instead of the
        // state.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Do(line) ? Status() : Help);
    }

    /// <summary>Carries out one typed command; false when it is unknown or malformed.</summary>
    public static bool Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // There is one number slot per word after the command name. Math.Max keeps the size at
        // zero for an empty line, and "move 1 0 2" gives three slots.
        var n = new float[Math.Max(0, words.Length - 1)];
        // Every argument must parse as a float, so "wait x" is rejected here before the command
        // name is looked at.
        if (words.Length == 0 || Enumerable.Range(0, n.Length).Any(i => !float.TryParse(words[i + 1], out n[i])))
            return false;
        var gm = Object.FindObjectOfType<GameManager>();
        float seconds = 0;
        // Matching the name and the argument count together rejects forms such as "wait" with no
        // number or "start 3".
        switch (words[0], n.Length)
        {
            case ("start", 0): gm.Startgame(); break;
            case ("restart", 0): gm.Restart(); break;
            case ("volume", 1): Object.FindObjectOfType<Slider>().value = n[0]; break;
            case ("wait", 1): seconds = n[0]; break;
            // The axes stay at the given values for every frame of the run, then drop back to zero
            // once it ends, so a move does not carry over into the next command.
            case ("move", 3): Hold(n[0], n[1]); seconds = n[2]; break;
            default: return false;
        }
        // Engine.Run rounds the seconds to whole 0.02-second frames and runs at least one, so
        // "wait 0" still runs a frame.
        Engine.Run(seconds);
        Hold(0, 0);
        return true;
    }

    static void Hold(float horizontal, float vertical)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
    }

    static string Status()
    {
        var gm = Object.FindObjectOfType<GameManager>();
        var player = GameObject.Find("Player");
        var turret = GameObject.Find("Turret");
        var audio = AudioManager.instance;
        // GetFloat's result is ignored. If the mixer has no Volume entry yet, the out value stays
        // 0.
        audio.am.GetFloat("Volume", out float volume);
        string status = $"t {Time.time:0.00} | {gm.timetext.text} | {gm.killtext.text} | health {GameManager.health:0.0} "
            + (player == null ? "player gone" : $"at {player.transform.position} {player.GetComponent<Renderer>().material.color}")
            + $" | camera {gm.cameras.transform.position} | beam {(player != null && player.GetComponent<Charge>().lineRenderer.enabled ? "on" : "off")}"
            + $" | turret {(turret == null ? "gone" : turret.GetComponent<Shoot>().health)} | gorillas {Object.FindObjectsOfType<Enemycon>().Length}"
            + $" bullets {Object.FindObjectsOfType<Bullet>().Length} ragdolls {Object.FindObjectsOfType<Ragdoll>().Length}"
            + $" | playing {string.Join(" ", audio.sounds.Where(s => s.Source.isPlaying).Select(s => s.name))}"
            + $" | animator {string.Join(" ", new[] { "Startable", "Start", "Defeat" }.Where(gm.anim.GetBool))} | Volume {volume}";
        // The defeat and best-time texts are appended only while the animator's Defeat flag is
        // set.
        return gm.anim.GetBool("Defeat")
            ? status + $" | defeat {gm.defmin.text} {gm.defsec.text}, best {gm.highmin.text} {gm.highsec.text}" : status;
    }
}
