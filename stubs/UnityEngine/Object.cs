// Stand-in for Unity's object model (UnityEngine): objects, components, transforms and the frame loop
// that Unity runs. Not the engine; it holds only what the game's scripts and their host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        public static void Destroy(Object obj, float t) => Engine.After(t, () => Destroy(obj));

        /// <summary>
        /// Copies only the root's components and none of its child objects. Awake, OnEnable and
        /// Start on the copy wait for the next `Step`, whereas Unity copies the whole hierarchy and
        /// runs Awake inside Instantiate.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour b)
                    b.awoken = b.started = b.live = false;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.SetParent(parent);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Setting true sends nothing at once, and OnEnable follows on the next `Step`. Unity sends
        /// OnEnable, and a first Awake, inside SetActive.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!value)
                foreach (MonoBehaviour b in transform.GetComponentsInChildren<MonoBehaviour>().Where(b => b.live))
                {
                    b.live = false;
                    Engine.Send(b, "OnDisable");
                }
            activeSelf = value;
        }

        /// <summary>
        /// The new component gets no Awake or OnEnable until the next `Step`, unlike Unity, which
        /// runs them inside AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeSelf)
                return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
                Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here. Clearing it never sends OnDisable, and setting it again sends no
        /// OnEnable while the behaviour stays live, whereas Unity's enabled property sends both at
        /// once.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public void Invoke(string methodName, float time) => Engine.After(time, () =>
        {
            if (this != null)
                Engine.Send(this, methodName);
        });
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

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

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    // The host's side: one call of Step is one frame of Unity's player loop.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        static readonly List<(float due, Action action)> timers = new List<(float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        internal static void After(float seconds, Action action) => timers.Add((Time.time + seconds, action));

        internal static IEnumerable<T> All<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = method;
            }
            method?.Invoke(b, null);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in All<MonoBehaviour>())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, message);
        }

        public static void Step()
        {
            InputSystem.InputSystem.Update();
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                if (!b.gameObject.activeInHierarchy)
                    continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (!b.live && b.enabled)
                {
                    b.live = true;
                    Send(b, "OnEnable");
                }
            }
            foreach (MonoBehaviour b in All<MonoBehaviour>())
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once per `Step` here, while Unity runs it as many times as
            // fixed timesteps fit into the frame, which can be zero.
            Each("FixedUpdate");
            Each("Update");
            Each("LateUpdate");

            var due = timers.Where(t => t.due <= Time.time + 0.001f).ToList();
            timers.RemoveAll(due.Contains);
            foreach (var timer in due)
                timer.action();

            foreach (Object obj in destroying.ToList())
                DestroyNow(obj);
            destroying.Clear();

            string scene = SceneManagement.SceneManager.pending;
            if (scene != null)
            {
                SceneManagement.SceneManager.pending = null;
                foreach (GameObject obj in objects.ToList())
                    DestroyNow(obj);
                timers.Clear();
                SceneManagement.SceneManager.Loaded(scene);
            }
            frame++;
        }

        public static void DrawGizmos()
        {
            Gizmos.lines.Clear();
            Gizmos.spheres.Clear();
            foreach (MonoBehaviour b in All<MonoBehaviour>())
                Send(b, "OnDrawGizmos");
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                    DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }
}
