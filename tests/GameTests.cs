/*
 * Plays the game end to end through Program.Do, using the same command strings as the console, and
 * checks objects, sounds, texts and static fields after each run. The constructor empties the
 * engine, resets the game's statics, builds scene 0 and runs one frame, so each test begins on a
 * fresh title screen. Tests may not run in parallel because they share those statics and the
 * engine's lists. Place switches the spawner off and instantiates gorillas itself, which fixes
 * where and when enemies appear. Time moves only in whole 0.02-second frames, so every wait is a
 * frame count.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds scene 0 on an empty world, statics laid anew, and plays it by the example's commands.</summary>
public class GameTests
{
    readonly GameManager gm;

    public GameTests()
    {
        Engine.Reset();
        // These statics outlive Engine.Reset and must be cleared by hand. Otherwise the previous
        // test's AudioManager, spawning flag or kill count would carry over.
        AudioManager.instance = null;
        Spawner.spawning = false;
        GameManager.kills = 0;
        Scene0.Build();
        // Run(0) still runs one frame, so Awake and Start have run before any test acts.
        Engine.Run(0);
        gm = Object.FindObjectOfType<GameManager>();
    }

    static void Play(params string[] commands)
    {
        // Any command that Do rejects fails the test.
        foreach (string command in commands) Assert.True(Program.Do(command));
    }

    /// <summary>
    /// Single throws when the name is missing or appears twice.
    /// </summary>
    static bool Playing(string sound) => AudioManager.instance.sounds.Single(s => s.name == sound).Source.isPlaying;

    static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    /// <summary>Stops the spawner and places gorillas at its spawn points as it does; returns the last.</summary>
    static Transform Place(params int[] points)
    {
        var spawner = Object.FindObjectOfType<Spawner>();
        // An inactive spawner is skipped by the frame's Awake, Start and Update calls and leaves
        // FindObjectsOfType results.
        spawner.gameObject.SetActive(false);
        Transform placed = null;
        foreach (int i in points)
            placed = Object.Instantiate(spawner.gorilla, spawner.spawns[i].position, spawner.spawns[i].rotation).transform;
        return placed;
    }

    [Fact]
    public void TitleWaitsUntilStartPressed()
    {
        Assert.InRange(gm.cameras.transform.position.z, 25, 30.24f);
        Play("wait 8");
        Assert.True(gm.anim.GetBool("Startable") && Playing("Main"));
        Assert.Equal("Time: 00:00", gm.timetext.text);
        Assert.Equal(0, Count<Enemycon>());

        Play("start");
        Assert.True(gm.anim.GetBool("Start") && Playing("Button") && Spawner.spawning);
    }

    [Fact]
    public void TimerCountsSecondsAndRollsOverAt59()
    {
        Place();
        Play("start", "wait 60");
        // Sixty seconds is 3000 frames of 0.02 seconds.
        Assert.Equal("Time: 01:00", gm.timetext.text);
    }

    [Fact]
    public void WavesComeAtHalfTheRateThenAtTheShortenedInterval()
    {
        // Counting the start command's own frame, the first gorilla is absent after 4.9 seconds
        // but present by 5.1 seconds.
        Play("start", "wait 4.9");
        Assert.Equal(0, Count<Enemycon>());
        Play("wait 0.2");
        Assert.Contains(MathF.Round(Object.FindObjectOfType<Enemycon>().transform.position.x), new[] { 0f, 10f });
        // The second gorilla is still absent at 14.9 seconds and present by 15.0 seconds.
        Play("wait 9.8");
        Assert.Equal(1, Count<Enemycon>());
        Play("wait 0.1");
        Assert.Equal(2, Count<Enemycon>());
    }

    [Fact]
    public void WavesShortenToOneSecondAndNoFurther()
    {
        var spawner = Object.FindObjectOfType<Spawner>();
        // Every wave now spawns a ragdoll, which removes itself after six seconds. Once waves come
        // each second, 6 or 7 ragdolls exist at any moment.
        spawner.gorilla = spawner.gorilla.GetComponent<Enemycon>().ragdoll;
        Play("start", "wait 520");
        Assert.InRange(Count<Ragdoll>(), 6, 7);
    }

    [Fact]
    public void AxesMoveThePlayerAndTheCameraEasesAfterIt()
    {
        var player = GameObject.Find("Player").transform;
        Play("move 1 0 1");
        // Speed 5 for one second moves the player 5 along x.
        Assert.Equal(5, player.position.x, 3);
        Vector3 camera = gm.cameras.transform.position, goal = player.position + new Vector3(0, 10, -8);
        Play("wait 0.02");
        // One frame leaves 0.9 of the distance to the goal, because the lerp factor is smoothSpeed
        // 5 × 0.02 = 0.1.
        Assert.Equal(0.9f * Vector3.Distance(camera, goal), Vector3.Distance(gm.cameras.transform.position, goal), 3);
    }

    [Fact]
    public void ChargingInTheSiteDrainsHealthAndFiresUntilThePlayerLeaves()
    {
        var beam = Object.FindObjectOfType<Charge>().lineRenderer;
        // Half a second forward at speed 5 reaches z 8.5, inside the site. Health is read only
        // after arrival.
        Play("move 0 1 0.5");
        float health = GameManager.health;
        Play("wait 2");
        // Two seconds of charging cost 20 health, which is 10 per second.
        Assert.Equal(health - 20, GameManager.health, 2);
        Assert.True(beam.enabled);
        Assert.True(Playing("Beam") && Playing("Shoot"));
        Assert.Equal(2, Count<Bullet>());

        // A second backward brings the player to z 3.5, out of the site.
        Play("move 0 -1 1");
        health = GameManager.health;
        Play("wait 2");
        Assert.Equal(health, GameManager.health);
        Assert.False(beam.enabled || Playing("Beam") || Object.FindObjectOfType<Shoot>().shooting);
    }

    [Fact]
    public void HealPadRestoresHealthUpTo85AndNoFurther()
    {
        var particle = gm.healparticle;
        // Draining first drops health below 85. The player then returns to z 6, goes 5 right and 3
        // forward to (5, 9), which is 1 from the pad and under the 1.5 sum of radii.
        Play("move 0 1 0.5", "wait 2.5", "move 0 -1 0.5", "move 1 0 1", "move 0 1 0.6");
        float health = GameManager.health;
        Play("wait 0.4");
        // Healing adds 15 per second, so 0.4 seconds adds 6.
        Assert.Equal(health + 6, GameManager.health, 2);
        Assert.True(particle.activeSelf);
        Play("wait 5");
        // The 0.3 margin is one frame's gain of 15 × 0.02.
        Assert.InRange(GameManager.health, 85, 85.3f);
        Assert.False(particle.activeSelf);
        Play("move 0 -1 1");
        Assert.False(GameManager.fill);
    }

    [Fact]
    public void PlayerColourFollowsHealthAlongTheGradient()
    {
        var body = GameObject.Find("Player").GetComponent<Renderer>().material;
        Play("move 0 1 0.5", "wait 5");
        // The gradient is read at health / 100. Green equals that fraction and red equals one
        // minus it.
        Assert.Equal(GameManager.health / 100, body.color.g, 2);
        Assert.Equal(1 - GameManager.health / 100, body.color.r, 2);
    }

    [Fact]
    public void GorillaHaltsInTheSiteAndDestroysTheTurretThenWalksOn()
    {
        // A gorilla from spawn point 0 at (0, 40) walks −z toward the site at z 10.
        var gorilla = Place(0);
        var turret = Object.FindObjectOfType<Shoot>();
        Play("start", "wait 15");
        Assert.Equal(80, turret.health);
        Assert.True(Playing("Hit") && turret.canvas.activeSelf);
        float z = gorilla.position.z;
        Play("wait 1");
        // Inside the site the gorilla stays in place while it attacks.
        Assert.Equal(z, gorilla.position.z);
        // The bar fills as health over 100, so 80 gives 0.8.
        Assert.Equal(0.8f, turret.healthUI.fillAmount, 3);
        Play("wait 4.3", "move 0 1 0.5", "wait 0.5");
        // The destroyed turret compares equal to null through the engine's == operator.
        Assert.True(turret == null && Playing("Explotion"));
        Assert.False(GameManager.drain || Playing("Beam") || Object.FindObjectOfType<Charge>().lineRenderer.enabled);
        Assert.True(gorilla.position.z < z);
    }

    [Fact]
    public void TwoBulletsKillAGorillaIntoARagdollThatGoesAfterSixSeconds()
    {
        var gorilla = Place(0);
        Play("start", "move 0 1 0.5", "wait 2");
        // One bullet hit leaves 50 health, so two hits kill.
        Assert.Equal(50, gorilla.GetComponent<Enemycon>().health);
        Play("wait 1");
        Assert.True(gorilla == null && Playing("Death"));
        Assert.Equal(1, Count<Ragdoll>());
        // The kill count is shown with two digits.
        Assert.Equal("Kills:01", gm.killtext.text);
        Play("move 0 -1 1", "wait 4.5");
        Assert.Equal(1, Count<Ragdoll>());
        Play("wait 0.5");
        Assert.Equal(0, Count<Ragdoll>());
        Play("wait 1");
        Assert.Equal(0, Count<Bullet>());
    }

    [Fact]
    public void GemDefeatAfterRerouteEndsTheRunAndKeepsTheLongerBestTime()
    {
        PlayerPrefs.SetInt("Highscoremin", 0);
        PlayerPrefs.SetInt("Highscoresec", 5);
        // The gorilla from spawn point 1 at x 10 meets the Reroute trigger at (10, 20). By 15.5
        // seconds it is on the heal pad at (5, 10).
        var rerouted = Place(0, 1);
        Play("start", "wait 15.5");
        Assert.InRange(Vector3.Distance(rerouted.position, GameObject.Find("Heal pad").transform.position), 0, 0.1f);
        Play("wait 5");
        Assert.True(gm.anim.GetBool("Defeat") && Playing("Defeat") && !Playing("Main") && !Spawner.spawning);
        // The run lasted 20 seconds, longer than the stored best of 5, so the best becomes 20.
        Assert.Equal("00 Minutes 20 Seconds", gm.defmin.text + " " + gm.defsec.text);
        Assert.Equal("00 Minutes 20 Seconds", gm.highmin.text + " " + gm.highsec.text);
        Assert.Equal(2, Count<Enemycon>());
        Play("wait 4");
        Assert.Equal(0, Count<Enemycon>());

        // The stored best is raised to 30 seconds before the next run. A 20-second defeat must
        // leave it at 30.
        PlayerPrefs.SetInt("Highscoresec", 30);
        Play("restart");
        Place(1);
        Play("start", "wait 20.5");
        var next = Object.FindObjectOfType<GameManager>();
        Assert.Equal("20 Seconds", next.defsec.text);
        Assert.Equal("00 Minutes 30 Seconds", next.highmin.text + " " + next.highsec.text);
    }

    [Fact]
    public void ZeroHealthRemovesThePlayerAndStopsTheTurret()
    {
        Play("move 0 1 0.5", "wait 10");
        // Draining at 10 per second takes the player from 100 to zero within the 10 seconds.
        Assert.True(GameObject.Find("Player") == null && gm.anim.GetBool("Defeat"));
        Vector3 camera = gm.cameras.transform.position;
        Play("wait 1");
        // Once its target is gone, the camera stays where it is.
        Assert.Equal(camera, gm.cameras.transform.position);
        Assert.False(Object.FindObjectOfType<Shoot>().shooting || Playing("Beam"));
    }

    [Fact]
    public void RestartBuildsTheTitleAgainWithOneAudioManagerAndTheBestTimeKept()
    {
        PlayerPrefs.SetInt("Highscoresec", 30);
        Place(0);
        // Restart follows ten seconds of draining, which ends in defeat.
        Play("start", "move 0 1 0.5", "wait 10", "restart");
        var next = Object.FindObjectOfType<GameManager>();
        Assert.NotSame(gm, next);
        Assert.Equal(100, GameManager.health);
        Assert.True(next.anim.GetBool("Startable") && Playing("Main") && !Playing("Defeat"));
        // Scene0.Build adds a new AudioManager on every reload, yet only one remains.
        Assert.Equal(1, Count<AudioManager>());
        Assert.Equal(30, PlayerPrefs.GetInt("Highscoresec"));
        Assert.Equal("Kills:00", next.killtext.text);
    }

    [Fact]
    public void UnknownSoundWarnsAndTheSliderSetsTheMixerVolume()
    {
        var output = new StringWriter();
        // The warning is captured by redirecting the console, which is where these stubs' print
        // and Debug.LogWarning write.
        Console.SetOut(output);
        AudioManager.instance.Play("Thunder");
        Assert.Contains("Cant find sound!", output.ToString());
        // An unknown name starts nothing. Only Main, started on the title screen, is playing.
        Assert.Equal(new[] { "Main" }, AudioManager.instance.sounds.Where(s => s.Source.isPlaying).Select(s => s.name));
        // Each of the eight sounds has its own AudioSource.
        Assert.Equal(8, AudioManager.instance.sounds.Select(s => s.Source).Distinct().Count());
        Assert.All(AudioManager.instance.sounds, s => Assert.Equal("Master", s.Source.outputAudioMixerGroup.name));

        // The command sets the slider, and one frame later the mixer holds the same value.
        Play("volume -20");
        AudioManager.instance.am.GetFloat("Volume", out float volume);
        Assert.Equal(-20, volume);
    }
}
