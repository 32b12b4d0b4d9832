// Stand-in for the Unity engine's object model: objects, components, the script lifecycle, coroutines,
// SendMessage and scene loading. Not the engine; Engine runs the frames for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned in this stub, and a Component passed here fails the
        /// cast; Unity clones the component's whole object and returns the copy's matching
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object =>
            (T)(Object)(original as GameObject).Clone(parent);

        /// <summary>
        /// Destruction is immediate here, with OnDisable and removal at once; Unity delays
        /// destroying the object until after the current Update loop.
        /// </summary>
        public static void Destroy(Object target) => (target as GameObject ?? (target as Component).gameObject).Destroy();

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? (target as Component).gameObject).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && !Engine.loading && component is MonoBehaviour behaviour)
                behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included here; Unity's GetComponentsInChildren without
        /// includeInactive skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(child => child.gameObject.Tree()));

        internal List<MonoBehaviour> LiveBehaviours() =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public void SetActive(bool value)
        {
            var before = LiveBehaviours();
            activeSelf = value;
            if (Engine.loading) return;
            var after = LiveBehaviours();
            foreach (var behaviour in before.Except(after)) behaviour.Disable();
            foreach (var behaviour in after.Except(before)) behaviour.Enable();
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= behaviour.Call(methodName, value, out _);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        internal GameObject Clone(Transform parent)
        {
            Engine.loading = true;
            GameObject copy = Copy(parent);
            Engine.loading = false;
            copy.name += "(Clone)";
            foreach (var behaviour in copy.LiveBehaviours()) behaviour.Enable();
            return copy;
        }

        private GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.parent = parent;
            foreach (var component in components.Skip(1))
                copy.components.Add(component.CloneFor(copy));
            foreach (var child in transform.children.ToList())
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Destroy()
        {
            if (destroyed) return;
            foreach (var behaviour in LiveBehaviours()) behaviour.Disable();
            foreach (var g in Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal virtual Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Quaternion localRotation;

        // Positions are not composed with the parent's: local and world position are the same here.
        public Vector3 localPosition { get => position; set => position = value; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls no OnEnable or OnDisable, while Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;
        private List<Coroutine> routines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(string methodName)
        {
            Call(methodName, null, out object routine);
            return StartCoroutine((IEnumerator)routine, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { routine = routine, name = methodName };
            if (coroutine.Advance()) routines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(string methodName) => routines.RemoveAll(c => c.name == methodName);

        internal void StepCoroutines()
        {
            foreach (var coroutine in routines.ToList())
            {
                if (coroutine.frame == Engine.frame || (coroutine.wait -= Time.deltaTime) > 0f) continue;
                if (routines.Contains(coroutine) && !coroutine.Advance()) routines.Remove(coroutine);
            }
        }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake", null, out _);
        }

        internal void Enable()
        {
            Wake();
            if (Live) Call("OnEnable", null, out _);
        }

        internal void Disable()
        {
            routines.Clear();
            Call("OnDisable", null, out _);
        }

        internal void Run(string message)
        {
            if (!Live) return;
            Call(message, null, out object result);
            if (result is IEnumerator routine) StartCoroutine(routine);
        }

        /// <summary>Calls the named method, public or private, with the value or the parameters' defaults.</summary>
        internal bool Call(string methodName, object value, out object result)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName);
                methods[key] = method;
            }
            result = method?.Invoke(this, method.GetParameters()
                .Select((p, i) => i == 0 && value != null ? value : Engine.DefaultOf(p)).ToArray());
            return method != null;
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneFor(owner);
            copy.awoken = copy.started = false;
            copy.routines = new List<Coroutine>();
            return copy;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal float wait;
        internal int frame;

        internal bool Advance()
        {
            frame = Engine.frame;
            if (!routine.MoveNext()) return false;
            // Only WaitForSeconds delays here, and any other yielded value, a Coroutine or
            // WaitForEndOfFrame included, resumes on the next frame; Unity waits for a yielded
            // Coroutine to finish.
            wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0f;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// The engine's part: registered scene builders, the frame loop, and the start of a clean run.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static int frame;
        internal static AsyncOperation pendingLoad;

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null).ToList();

        /// <summary>Destroys every object, rereads PlayerPrefs and loads the scene, as a fresh start of the program.</summary>
        public static void Start(string scene)
        {
            foreach (var g in Roots) g.Destroy();
            PlayerPrefs.loadedFrom = null;
            pendingLoad = null;
            LoadScene(scene);
        }

        internal static void LoadScene(string scene)
        {
            foreach (var g in Roots.Where(g => !g.kept)) g.Destroy();
            int first = objects.Count;
            loading = true;
            Scenes[scene]();
            loading = false;
            var added = objects.Skip(first).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            added.ForEach(behaviour => behaviour.Wake());
            foreach (var behaviour in added.Where(b => b.Live)) behaviour.Call("OnEnable", null, out _);
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - FrameTime / 2f; t += FrameTime) Frame();
        }

        public static void Frame()
        {
            frame++;
            // Every frame lasts exactly 0.02 s here, since Time.deltaTime is a plain field set
            // only by this line; in Unity it is the real length of each frame.
            Time.deltaTime = FrameTime;
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                if (!behaviour.Live) continue;
                behaviour.started = true;
                behaviour.Run("Start");
            }
            // FixedUpdate runs exactly once per frame here, with the same deltaTime, while Unity
            // runs it zero or more times per frame on its own fixed step.
            foreach (var message in new[] { "FixedUpdate", "Update", null, "LateUpdate" })
                foreach (var behaviour in Live().Where(b => b.started))
                {
                    if (message != null) behaviour.Run(message);
                    else if (behaviour.Live) behaviour.StepCoroutines();
                }
            pendingLoad?.Step();
        }

        private static List<MonoBehaviour> Live() =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.Live).ToList();

        public static object DefaultOf(ParameterInfo parameter) =>
            parameter.HasDefaultValue ? parameter.DefaultValue
            : parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
    }
}
