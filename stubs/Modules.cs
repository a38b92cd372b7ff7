// A stand-in for the Unity engine's audio mixer, UI, scene management and TextMesh Pro types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new();
        readonly AudioMixerGroup[] groups;

        public AudioMixer(params string[] groupNames) =>
            groups = groupNames.Select(n => new AudioMixerGroup { name = n }).ToArray();

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.Where(g => g.name.StartsWith(subPath)).ToArray();
        public void SetFloat(string name, float value) => floats[name] = value;
        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What builds each scene, by its build index; the host registers them.</summary>
        public static readonly Dictionary<int, Action> builders = new();
        internal static int pending = -1;

        /// <summary>At the start of the next frame, every object not kept by DontDestroyOnLoad goes and the scene is built.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
