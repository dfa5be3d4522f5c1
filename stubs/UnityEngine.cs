// Stand-in for the Unity engine: objects and components, a frame loop in Unity's order, box
// triggers, input, audio clock and scene loading, with only what the scripts and the host call.
// Engine is the host's side of it. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies the object with its components and their public and [SerializeField] fields.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, the copy is always active whatever the original's activeSelf, and a
            // List field ends up as the same list object in both, where Unity gives the clone one
            // of its own.
            var copy = new GameObject(original.name + "(Clone)", false) { tag = original.tag };
            foreach (var component in original.components.Skip(1))
            {
                var clone = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(clone, field.GetValue(component));
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Enter(copy);
            return copy;
        }

        // Removed at the end of the frame in which the delay runs out.
        public static void Destroy(GameObject obj, float t = 0f) => Engine.Destroys.Add((obj, Time.time + t));

        public static T[] FindObjectsOfType<T>() => Engine.Live().OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is set.
        /// </summary>
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (inScene)
                Engine.Enter(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent; deactivating only drops the object from
        /// Live, so it gets no Update and its boxes no triggers.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            foreach (RequireComponent required in component.GetType().GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                    Attach((Component)Activator.CreateInstance(required.type));
            }
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class Renderer : Component
    {
        private Material _material;

        // Each renderer gets a material of its own.
        public Material material => _material ??= new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.GetValueOrDefault(name);
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;

        // Unit inertia: an impulse adds straight to the spin.
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque;
    }

    public class Collider : Component
    {
    }

    // A box centred on its object, unturned.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    // No clip ships, so playing makes no sound.
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public static class AudioSettings
    {
        public static double dspTime { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        internal static readonly HashSet<string> Down = new HashSet<string>();
        public static bool anyKeyDown => Down.Count > 0;
        public static bool GetButtonDown(string buttonName) => Down.Contains(buttonName);
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    // The host's side: scenes registered as code that builds them, frames, button presses.
    public static class Engine
    {
        internal static readonly List<(GameObject obj, float time)> Destroys = new List<(GameObject, float)>();
        internal static string PendingScene;
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static readonly HashSet<string> Pressed = new HashSet<string>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> _objects = new List<GameObject>();
        private static HashSet<(BoxCollider, BoxCollider)> _contacts = new HashSet<(BoxCollider, BoxCollider)>();
        private static bool _building;

        public static string SceneName { get; private set; }

        public static void AddScene(string name, Action build) => Scenes[name] = build;

        // An object kept outside any scene, for Instantiate to copy.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Down in the next frame only.
        public static void Press(string button) => Pressed.Add(button);

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
                Frame();
        }

        public static void Frame(float deltaTime = 1f / 60)
        {
            if (PendingScene != null)
                Load();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            AudioSettings.dspTime += deltaTime;
            Input.Down.Clear();
            Input.Down.UnionWith(Pressed);
            Pressed.Clear();

            foreach (var component in Live().Where(c => !c.started))
            {
                component.started = true;
                Send(component, "Start");
            }
            // Unity runs FixedUpdate on its own fixed step, zero or more times a frame; this sends
            // it exactly once per frame.
            Broadcast("FixedUpdate");
            Step(deltaTime);
            Broadcast("Update");

            foreach (var due in Destroys.Where(d => d.time <= Time.time).ToList())
            {
                Destroys.Remove(due);
                // A removed object gets no OnDestroy, and references to it never compare equal to
                // null, unlike a destroyed Unity object.
                _objects.Remove(due.obj);
            }
        }

        internal static List<Component> Live() => _objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

        internal static void Enter(GameObject obj)
        {
            obj.inScene = true;
            _objects.Add(obj);
            Wake(obj);
        }

        // Awake, once, when an active object is in the scene; a scene's objects wake once all are built.
        internal static void Wake(GameObject obj)
        {
            if (_building || !obj.inScene || !obj.activeSelf)
                return;
            foreach (var component in obj.components.Where(c => !c.awoken).ToList())
            {
                component.awoken = true;
                Send(component, "Awake");
            }
        }

        private static void Load()
        {
            SceneName = PendingScene;
            PendingScene = null;
            _objects = new List<GameObject>();
            Destroys.Clear();
            _contacts.Clear();
            _building = true;
            Scenes[SceneName]();
            _building = false;
            foreach (var obj in _objects.ToList())
                Wake(obj);
        }

        private static void Broadcast(string message)
        {
            foreach (var component in Live().Where(c => c.started))
                Send(component, message);
        }

        private static void Step(float deltaTime)
        {
            var live = Live();
            // Bodies move only by velocity: unlike Unity there is no gravity, and angularVelocity
            // never turns the transform.
            foreach (var body in live.OfType<Rigidbody>())
                body.transform.position += body.velocity * deltaTime;

            var boxes = live.OfType<BoxCollider>().ToList();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Unity sends OnTriggerEnter only when one collider is a trigger and a
                    // Rigidbody is involved; here any two overlapping boxes on different objects
                    // do.
                    if (boxes[i].gameObject != boxes[j].gameObject && Overlap(boxes[i], boxes[j]))
                        touching.Add((boxes[i], boxes[j]));
                }
            }
            foreach (var (a, b) in touching.Except(_contacts).ToList())
            {
                foreach (var component in a.gameObject.components.ToList())
                    Send(component, "OnTriggerEnter", b);
                foreach (var component in b.gameObject.components.ToList())
                    Send(component, "OnTriggerEnter", a);
            }
            _contacts = touching;
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position, r = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < r.x && Math.Abs(d.y) < r.y && Math.Abs(d.z) < r.z;
        }

        // Calls the script's own method of that name, private or not, if it has one.
        private static void Send(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!Messages.TryGetValue(key, out var method))
                Messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception from a script ends the frame and reaches the caller, where Unity logs
            // it and goes on.
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene loads at the start of the next frame.
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
    }
}
