// Stand-in for Unity, which does not run here: objects, components and behaviours, enough for the
// game's scripts to run for real. Not Unity's code; written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // identity stays by reference; only == treats destroyed as null
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).FirstOrDefault();

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var clone = Engine.Clone((GameObject)(Object)original);
            clone.transform.SetParent(parent);
            return (T)(Object)clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Engine.Clone((GameObject)(Object)original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)(Object)clone;
        }

        /// <summary>
        /// Unity's Object.Destroy also accepts a component and removes only that component, but
        /// this stub casts every argument to GameObject, so passing a component throws
        /// InvalidCastException.
        /// </summary>
        public static void Destroy(Object obj) => Engine.toDestroy.Add((GameObject)obj);
    }
#pragma warning restore CS0660, CS0661

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        bool active = true;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (parent is null || parent.activeInHierarchy);

        public void SetActive(bool value) => active = value;
        public bool CompareTag(string value) => tag == value;

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform replacement && transform != replacement)
            {
                replacement.position = transform.position;
                components.Remove(transform);
                transform = replacement;
            }
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)Attach(Activator.CreateInstance<T>());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            return own != null ? own : children.Select(c => c.GetComponentInChildren<T>(includeInactive)).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag(tag)).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Unity's Translate(Vector3) moves along the object's own axes by default, so its rotation
        /// turns the step; this stub adds the vector to the world position and ignores rotation.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        /// <summary>
        /// In Unity a child's world position follows its parent. Here SetParent only changes the
        /// parent and child lists, and each position stays a separate field, so moving a parent
        /// leaves its children where they are.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            gameObject.parent?.children.Remove(gameObject);
            gameObject.parent = newParent?.gameObject;
            newParent?.gameObject.children.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void StopAllCoroutines() => Engine.coroutines.Where(c => ReferenceEquals(c.owner, this)).ToList().ForEach(c => c.done = true);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal double resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
