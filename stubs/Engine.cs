// A stand-in for the Unity engine: objects, components and the frame loop that runs the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;
        internal virtual bool gone => destroyed;
        internal virtual Object Copy() => (Object)MemberwiseClone();

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.gone, bNull = b is null || b.gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        /// <summary>
        /// Only a GameObject is accepted here, and a component throws InvalidCastException. Unity
        /// also accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        /// <summary>
        /// Only the object's own components are copied, not its children, and the copy's Awake
        /// waits for the next frame. Unity copies the whole hierarchy and calls Awake on an active
        /// copy at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live.OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool gone => destroyed || gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Runs the frames: a pending scene load, Awake, Start, FixedUpdate, triggers, Update, coroutines, destroys.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
        }

        const float Slack = 1e-4f;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Routine> routines = new();
        static readonly Dictionary<Object, float> doomed = new();
        static HashSet<(Collider, Collider)> touching = new();
        static int frame;

        /// <summary>Empties the world and sets game time back to zero.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            Time.time = frame = 0;
            SceneManager.pending = -1;
        }

        /// <summary>Runs the frames that make up the given seconds of game time, at least one.</summary>
        public static void Run(float seconds)
        {
            for (int n = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)); n > 0; n--)
                Frame();
        }

        static void Frame()
        {
            Time.time = ++frame * Time.deltaTime;
            if (SceneManager.pending >= 0) Load();
            foreach (var b in Behaviours(false).Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in Behaviours(false).Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times per
            // frame, depending on its fixed timestep.
            foreach (var b in Behaviours(true)) Send(b, "FixedUpdate");
            Triggers();
            foreach (var b in Behaviours(true)) Send(b, "Update");
            foreach (var r in routines.Where(r => r.due <= Time.time + Slack).ToList())
                if (routines.Contains(r)) Step(r);
            foreach (var d in doomed.Where(d => d.Value <= Time.time + Slack).ToList()) Kill(d.Key);
        }

        internal static IEnumerable<Component> Live => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);

        static List<MonoBehaviour> Behaviours(bool startedOnly) =>
            Live.OfType<MonoBehaviour>().Where(b => b.started || !startedOnly).ToList();

        static void Send(MonoBehaviour b, string message, params object[] args) => b.GetType()
            .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

        static void Triggers()
        {
            var all = Live.OfType<Collider>().ToList();
            HashSet<(Collider, Collider)> now = new();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any overlapping pair counts as a trigger contact without an isTrigger check.
                    // Unity sends trigger messages only when one collider of the pair is a
                    // trigger.
                    if (!ReferenceEquals(a.gameObject, b.gameObject)
                        && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Concat(touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null)))
            {
                string message = !now.Contains((a, b)) ? "OnTriggerExit" : touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, b);
                foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, a);
            }
            touching = now;
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                routines.Remove(routine);
            else
                routine.due = Time.time + (routine.body.Current is WaitForSeconds w ? w.seconds : Slack * 2);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            float due = Time.time + t;
            if (!doomed.TryGetValue(obj, out float earlier) || due < earlier) doomed[obj] = due;
        }

        static void Kill(Object obj)
        {
            doomed.Remove(obj);
            if (obj.destroyed) return;
            obj.destroyed = true;
            // A destroyed component stays in its object's list and keeps getting messages; it only
            // compares equal to null. Unity removes it.
            if (!(obj is GameObject g)) return;
            objects.Remove(g);
            routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, g));
            foreach (var child in objects.Where(o => ReferenceEquals(o.transform.parent?.gameObject, g)).ToList()) Kill(child);
        }

        static void Load()
        {
            int index = SceneManager.pending;
            SceneManager.pending = -1;
            foreach (var o in objects.Where(o => !o.kept && o.transform.parent is null).ToList()) Kill(o);
            SceneManager.builders[index]();
        }

        /// <summary>Copies the object and its components; their references to the original point at the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            var map = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            foreach (var c in original.components.Skip(1))
            {
                var k = (Component)c.Copy();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (var k in copy.components.Skip(1))
                for (var type = k.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(k) is Object o && map.TryGetValue(o, out var to)) f.SetValue(k, to);
            return copy;
        }
    }
}
