// Stand-in for Unity, which does not run here: the frame loop, messages, coroutines, cloning and
// destruction, plus the host-facing calls that press a key and run a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the stand-in: the objects of the scene, a key press and one frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string sceneToLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Holds the key down for the next frame only.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void RunFrame()
        {
            // FixedUpdate runs exactly once per frame and never while timeScale is 0. Unity runs
            // it on its own fixed timestep, which can be zero or several times per frame.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.TriggerPass();
            }
            foreach (var behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
            Broadcast("Update");
            foreach (var coroutine in coroutines.ToArray()) Resume(coroutine);
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());

        static void Broadcast(string message)
        {
            foreach (var behaviour in Behaviours())
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, message, null);
        }

        /// <summary>Calls the named method, private or public, as Unity's messages do; false when there is none.</summary>
        internal static bool Call(MonoBehaviour behaviour, string name, object argument)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            if (method == null) return false;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }

        internal static Coroutine Start(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Resume(Coroutine coroutine)
        {
            if (coroutine.done || coroutine.frame == Time.frameCount) return;
            if (!coroutine.owner.gameObject.activeInHierarchy)
            {
                coroutine.done = true;
                return;
            }
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait when Time.now < coroutine.resumeAt:
                case Coroutine inner when !inner.done:
                    return;
            }
            Step(coroutine);
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.frame = Time.frameCount;
            bool more = false;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
            if (!more) coroutine.done = true;
            else if (coroutine.routine.Current is WaitForSeconds wait) coroutine.resumeAt = Time.now + wait.seconds;
        }

        static void EndOfFrame()
        {
            foreach (var gameObject in toDestroy.ToArray()) Destroy(gameObject);
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                foreach (var gameObject in objects.ToArray()) Destroy(gameObject);
                coroutines.Clear();
                Physics2D.touching.Clear();
                SceneManager.Loaded(sceneToLoad);
                sceneToLoad = null;
            }
            keysDown.Clear();
            Time.now += Time.deltaTime;
            Time.frameCount++;
        }

        static void Destroy(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            gameObject.children.ToList().ForEach(Destroy);
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
                if (behaviour.started) Call(behaviour, "OnDestroy", null);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.parent?.children.Remove(gameObject);
            objects.Remove(gameObject);
        }

        /// <summary>
        /// Copies a hierarchy: public and [SerializeField] fields are copied, and references into the
        /// copied hierarchy, in arrays and in event listeners too, point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is not Component from) continue;
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(pair.Value, Remap(field.GetValue(from), map));
            }
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.SetActive(original.activeSelf);
            map[original] = clone;
            foreach (var component in original.components)
                map[component] = component.GetType() == typeof(Transform)
                    ? clone.transform
                    : clone.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (var child in original.children)
                CloneTree(child, map).transform.SetParent(clone.transform);
            return clone;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var clone):
                    return clone;
                case Object[] array:
                    var copy = (Object[])array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(copy[i], map);
                    return copy;
                case UnityEventBase unityEvent:
                    return unityEvent.Clone(target => map.TryGetValue(target, out var clone) ? clone : target);
                default:
                    return value;
            }
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1f;
        public static float time => (float)now;
        /// <summary>
        /// deltaTime is a fixed timeScale/60 here, unlike Unity, which measures the real length of
        /// each frame and scales it.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only these seven keys exist in this stub; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { A, D, E, F, R, Space, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only raises quitting in this stub, while Unity's Quit also shuts down the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        /// <summary>
        /// Save does nothing in this stub, so values live only in memory for the run, unlike Unity,
        /// which writes them to storage.
        /// </summary>
        public static void Save() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static Scene activeScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Takes effect at the end of the frame: every object goes, then sceneLoaded builds the new scene.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => activeScene;

        internal static void Loaded(string sceneName)
        {
            activeScene = new Scene { name = sceneName };
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}
