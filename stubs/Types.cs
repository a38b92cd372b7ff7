// A stand-in for the Unity engine: the value types, static services and built-in components the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>Holds a rotation as Euler angles in degrees, applied as pitch then yaw; roll is not used.</summary>
    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity => default;
    }

    public enum Space { Self }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// Setting this only records the parent. A child's position stays in world space and does
        /// not follow the parent, unlike Unity, where children move with it.
        /// </summary>
        public Transform parent;

        public Vector3 eulerAngles
        {
            get => new Vector3(Wrap(rotation.euler.x), Wrap(rotation.euler.y), Wrap(rotation.euler.z));
            set => rotation.euler = value;
        }
        public Vector3 forward => Rotate(0, 0, 1);

        public void Translate(float x, float y, float z, Space relativeTo) => position += Rotate(x, y, z);

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            rotation.euler = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI,
                MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
        }

        static float Wrap(float degrees) => (degrees % 360 + 360) % 360;

        Vector3 Rotate(float x, float y, float z)
        {
            float pitch = rotation.euler.x * MathF.PI / 180, yaw = rotation.euler.y * MathF.PI / 180;
            float y1 = y * MathF.Cos(pitch) - z * MathF.Sin(pitch), z1 = y * MathF.Sin(pitch) + z * MathF.Cos(pitch);
            return new Vector3(x * MathF.Cos(yaw) + z1 * MathF.Sin(yaw), y1, z1 * MathF.Cos(yaw) - x * MathF.Sin(yaw));
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is a fixed 0.02 seconds every frame, unlike Unity, where it is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only for the process, unlike Unity, which saves them between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public struct Color
    {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
        public override string ToString() => $"RGB({r:0.00}, {g:0.00}, {b:0.00})";
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;

        /// <summary>Blends linearly between the keys around the time, holding the end colours outside them.</summary>
        public Color Evaluate(float time)
        {
            int i = 1;
            while (i < colorKeys.Length - 1 && colorKeys[i].time < time) i++;
            GradientColorKey from = colorKeys[i - 1], to = colorKeys[i];
            float f = Math.Clamp((time - from.time) / (to.time - from.time), 0, 1);
            Color a = from.color, b = to.color;
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f);
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Rigidbody : Component
    {
        public Vector3 position => transform.position;
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    /// <summary>A sphere trigger of the given radius around its object's position.</summary>
    public class Collider : Component
    {
        public float radius;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        internal override Object Copy()
        {
            var copy = (Animator)base.Copy();
            copy.bools = new(bools);
            return copy;
        }
    }

    /// <summary>A blank placeholder: silence of the given length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Component
    {
        public AudioMixerGroup outputAudioMixerGroup;
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        float startedAt = float.NaN;

        public bool isPlaying => !float.IsNaN(startedAt) && (loop || Time.time < startedAt + clip.length);
        public void Play() => startedAt = Time.time;
        public void Stop() => startedAt = float.NaN;
    }
}
