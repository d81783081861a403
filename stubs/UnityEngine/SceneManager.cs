// Stand-in for the Unity engine's player loop and scenes: the host registers each scene as code
// that builds its objects, and runs the frames; scripts get their messages by name, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static string pending;

        public static string activeScene { get; private set; }

        // For the host: the code that builds a scene's objects.
        public static void Add(string sceneName, Action build) => scenes[sceneName] = build;

        // The scene is replaced at the end of the frame.
        public static void LoadScene(string sceneName) => pending = sceneName;

        // For the host: one frame, as Unity's player runs it.
        public static void RunFrame()
        {
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics2D.Simulate();
            foreach (var b in behaviours) Call(b, "Update");
            foreach (var b in behaviours.Where(b => b.gameObject.activeInHierarchy)) b.RunTimers();
            foreach (var b in behaviours) Call(b, "LateUpdate");
            var due = destroyQueue.FindAll(d => d.at <= Time.time);
            destroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) d.obj.DestroyNow();
            Input.EndFrame();
            if (pending != null) Load();
        }

        static void Call(MonoBehaviour b, string message)
        {
            if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static void Load()
        {
            if (!scenes.TryGetValue(pending, out var build))
            {
                Debug.LogError("Scene '" + pending + "' is not in the build");
                pending = null;
                return;
            }
            foreach (var g in objects.ToArray()) g.DestroyNow();
            destroyQueue.Clear();
            activeScene = pending;
            pending = null;
            build();
        }

        static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        // Sends a message by name to every active script, as Unity does with OnApplicationPause.
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours()) Send(b, message, args);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        // Calls the named method if the script has one; an exception is logged, as Unity does.
        internal static object Send(Component target, string name, params object[] args)
        {
            var method = Find(target.GetType(), name);
            try
            {
                return method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
