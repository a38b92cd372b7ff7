// Does the host's part in place of the Unity editor: builds scene 0 from the game's scripts.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene0
{
    /// <summary>
    /// Builds scene 0 as Unity would load it, and registers itself as what LoadScene(0) builds again.
    /// </summary>
    public static void Build()
    {
        // Registering first means a later SceneManager.LoadScene(0) rebuilds the scene through
        // this same method, which registers itself again.
        SceneManager.builders[0] = Build;
        // Children of this inactive object are inactive in the hierarchy. They get no frames or
        // triggers and FindObjectsOfType skips them, but Instantiate makes active copies with no
        // parent.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var ragdoll = Make("Ragdoll", parent: prefabs);
        ragdoll.AddComponent<Ragdoll>();
        // Only objects given a radius get a Collider. The Rigidbody makes each gorilla copy take
        // part in trigger checks, since a pair needs at least one Rigidbody.
        var gorilla = Make("Gorilla", radius: .5f, tag: "Enemy", parent: prefabs);
        gorilla.AddComponent<Rigidbody>();
        var enemy = gorilla.AddComponent<Enemycon>();
        enemy.speed = 2;
        enemy.anim = gorilla.AddComponent<Animator>();
        enemy.ragdoll = ragdoll;
        var bullet = Make("Bullet", radius: .2f, parent: prefabs);
        var shot = bullet.AddComponent<Bullet>();
        shot.rb = bullet.AddComponent<Rigidbody>();
        shot.bulletspeed = 20;

        var audio = Make("AudioManager").AddComponent<AudioManager>();
        audio.am = new AudioMixer("Master");
        // These are eight sounds looked up by name. Only Main and Beam loop, so the others count
        // as playing only for their clip's one-second length.
        audio.sounds = "Main Beam Shoot Hit Death Explotion Button Defeat".Split(' ').Select(n => new Sound
            { name = n, Clip = new AudioClip(), volume = 1, pitch = 1, loop = n == "Main" || n == "Beam" }).ToArray();
        audio.volumeslider = Make("Volume slider").AddComponent<Slider>();

        var gem = Make("Gem", radius: 1);
        // The player starts at (0, 0, 6) with radius 0.5. It touches the Turretsite at z 10 once
        // within 2.5 of it, the sum of both radii.
        var player = Make("Player", 0, 6, .5f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Renderer>();
        player.AddComponent<PlayerCont>().speed = 5;
        // The colour runs from red at key time 0 to green at key time 1, so it is blended by the
        // fraction passed to Evaluate.
        player.AddComponent<Healthcolor>().gradient = new Gradient { colorKeys = new[]
            { new GradientColorKey(new Color(1, 0, 0), 0), new GradientColorKey(new Color(0, 1, 0), 1) } };
        var beam = Make("Beam", 0, 6, parent: player).AddComponent<LineRenderer>();
        // The beam starts hidden, and the tests expect it shown only while the player charges
        // inside the site.
        beam.enabled = false;
        player.AddComponent<Charge>().lineRenderer = beam;

        var turret = Make("Turret", 0, 10, 10);
        var shoot = turret.AddComponent<Shoot>();
        shoot.anim = turret.AddComponent<Animator>();
        shoot.player = player;
        shoot.bulletprefab = bullet;
        shoot.explotionparticle = Make("Explosion", parent: prefabs);
        // The site is a child of the turret, and Kill removes children with their parent, so
        // destroying the turret also removes its trigger.
        Make("Turretsite", 0, 10, 2, "Turretsite", turret);
        shoot.modelhead = Make("Head", 0, 10, parent: turret);
        shoot.lightpoint = Make("Light", 0, 10, parent: turret);
        shoot.shootpoint = Make("Shootpoint", 0, 11, parent: turret).transform;
        shoot.canvas = Make("Canvas", 0, 10, parent: turret);
        shoot.healthUI = Make("Health bar", 0, 10, parent: shoot.canvas).AddComponent<Image>();

        // The heal pad sits at (5, 10) with radius 1. The Reroute trigger sits at (10, 20), on the
        // path of gorillas from the spawn point at x 10.
        Make("Heal pad", 5, 10, 1, "Healthfill");
        Make("Reroute", 10, 20, 1, "Reroute");
        var spawner = Make("Spawner").AddComponent<Spawner>();
        spawner.gorilla = gorilla;
        // The two spawn points are at z 40, with x 0 and x 10.
        spawner.spawns = new[] { Make("Spawn 1", 0, 40), Make("Spawn 2", 10, 40) }.Select(s => s.transform).ToArray();
        // A yaw of 180 degrees turns each spawn point's forward from +z to −z, toward the turret
        // and the player.
        foreach (var s in spawner.spawns) s.eulerAngles = new Vector3(0, 180, 0);

        var cam = Make("Camera").AddComponent<Camera>();
        cam.target = player.transform;
        // With smoothSpeed 5 and 0.02-second frames, the tests expect the camera to close a tenth
        // of its gap to player plus offset each frame.
        cam.offset = new Vector3(0, 10, -8);
        cam.smoothSpeed = 5;

        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.startbool = true;
        gm.anim = gm.gameObject.AddComponent<Animator>();
        gm.healparticle = Make("Heal particle", 5, 10);
        gm.Player = player;
        gm.cameras = cam.gameObject;
        gm.killtext = Text("Kills");
        gm.timetext = Text("Time");
        // This is preset so the title screen reads 00:00 before the timer first writes it.
        gm.timetext.text = "Time: 00:00";
        gm.defmin = Text("Defeat minutes");
        gm.defsec = Text("Defeat seconds");
        gm.highmin = Text("Best minutes");
        gm.highsec = Text("Best seconds");
        gem.AddComponent<Gem>().gm = gm;
    }

    /// <summary>
    /// Every object lies on the y = 0 plane at (x, 0, z). A radius of 0 means no Collider, and the
    /// tag is set before any script can read it.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, float radius = 0, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 0, z);
        if (parent != null) go.transform.parent = parent.transform;
        if (radius > 0) go.AddComponent<Collider>().radius = radius;
        return go;
    }

    static TextMeshProUGUI Text(string name) => Make(name).AddComponent<TextMeshProUGUI>();
}
