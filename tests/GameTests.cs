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
        AudioManager.instance = null;
        Spawner.spawning = false;
        GameManager.kills = 0;
        Scene0.Build();
        Engine.Run(0);
        gm = Object.FindObjectOfType<GameManager>();
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands) Assert.True(Program.Do(command));
    }

    static bool Playing(string sound) => AudioManager.instance.sounds.Single(s => s.name == sound).Source.isPlaying;

    static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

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
}
