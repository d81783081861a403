// Stand-in for the Unity engine (not the engine itself): objects, components, transforms and the
// script lifecycle, written from what the game's scripts call. The frame loop is in SceneManager.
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
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        public string name;

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;

        /// <summary>
        /// The clone keeps the original's name, whereas Unity appends (Clone); code that finds
        /// spawned objects by name behaves differently here.
        /// </summary>
        public static Object Instantiate(Object original) => ((GameObject)original).Clone();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        // The scripts of type T on active scene objects, in scene order.
        public static T[] FindObjectsOfType<T>() where T : Component =>
            SceneManager.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        // Takes effect at the end of the frame in which the delay has passed.
        public static void Destroy(Object obj, float t = 0f) => SceneManager.destroyQueue.Add((obj, Time.time + t));

        internal virtual void DestroyNow() => destroyed = true;
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        /// <summary>
        /// No Awake or OnEnable runs inside this call, whereas Unity runs both before AddComponent
        /// returns.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // As in Unity, a destroyed object can't be asked for its components.
        public T GetComponent<T>()
        {
            if (destroyed) throw new MissingReferenceException("The GameObject " + name + " has been destroyed");
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }

        public bool activeSelf => activeSelfValue;
        public bool active { get => activeSelfValue; set => SetActive(value); }
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelfValue = value;
            // Only activation is reported here; Unity also sends OnDisable when an object goes
            // inactive.
            if (!was && activeInHierarchy) SendOnEnable(this);
        }

        static void SendOnEnable(GameObject g)
        {
            if (!g.activeSelfValue) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                if (b.enabled) SceneManager.Send(b, "OnEnable");
            foreach (var child in g.transform.children.ToArray()) SendOnEnable(child.gameObject);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            SceneManager.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => SceneManager.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components) c.destroyed = true;
            transform.parent?.children.Remove(transform);
            SceneManager.objects.Remove(this);
            destroyed = true;
        }

        // Clones the hierarchy; fields that point inside it are pointed at the clone's own parts.
        internal GameObject Clone()
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(this, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelfValue = original.activeSelfValue };
            clone.transform.SetParent(parent, false);
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in original.transform.children) CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        // Copies what Unity serializes: public fields and [SerializeField] ones.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                    var value = field.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var inside)) value = inside;
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out var part)) copy[i] = part;
                        value = copy;
                    }
                    // Object values and Object arrays are remapped, but any other reference, such
                    // as a list or a plain array, is shared with the original; Unity's
                    // serialization gives the clone its own copy.
                    field.SetValue(to, value);
                }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        sealed class Timer
        {
            public string method;
            public IEnumerator routine;
            public float at, repeat = -1f;
        }

        internal bool started;
        readonly List<Timer> timers = new List<Timer>();

        public void Invoke(string methodName, float time) => timers.Add(new Timer { method = methodName, at = Time.time + time });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            timers.Add(new Timer { method = methodName, at = Time.time + time, repeat = repeatRate });
        public bool IsInvoking(string methodName) => timers.Exists(t => t.method == methodName);

        /// <summary>
        /// Returns nothing, whereas Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)SceneManager.Send(this, methodName));
        public void StartCoroutine(IEnumerator routine) => Step(new Timer { routine = routine });

        // Runs what is due: invokes by name, and coroutines from where they yielded.
        internal void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (t.at > Time.time || destroyed) continue;
                if (t.routine != null || t.repeat < 0) timers.Remove(t);
                else t.at += t.repeat;
                if (t.routine != null) Step(t);
                else SceneManager.Send(this, t.method);
            }
        }

        void Step(Timer t)
        {
            try
            {
                if (!t.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            // Any yield other than WaitForSeconds, null included, resumes half a frame later;
            // Unity waits differently for WaitForEndOfFrame, WaitForFixedUpdate or a nested
            // coroutine.
            t.at = Time.time + (t.routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2);
            timers.Add(t);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
        }

        public int childCount => children.Count;
        public int GetChildCount() => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(parent == null ? 0 : parent.children.Count - 1);
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Only paths registered with Add are found, whereas Unity loads from Resources folders.
        /// </summary>
        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

        // For the host: registers an asset (a prefab leaves the scene) under its path.
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject prefab) Leave(prefab.transform);
        }

        static void Leave(Transform t)
        {
            SceneManager.objects.Remove(t.gameObject);
            foreach (var child in t.children) Leave(child);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
