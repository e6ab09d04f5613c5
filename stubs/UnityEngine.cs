// Stand-in for the game engine (UnityEngine): objects, components, transforms, the frame loop and
// the engine's services, with only the members the game calls. Nothing is drawn. Engine is the
// host's side of it: the start builds a scene and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Clones the object with its components at the given place. During play the clone wakes
        /// at once, as in the engine.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.components.Clear();
            clone.layer = source.layer;
            clone.activeSelf = source.activeSelf;
            foreach (Component part in source.components)
            {
                // Each component is copied shallowly, so fields that point at the source's own
                // components or objects still point there and child objects are not cloned, unlike
                // Unity, which clones the whole hierarchy and remaps references inside it.
                Component copy = (Component)part.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                if (copy is Transform transform)
                {
                    clone.transform = transform;
                    transform.SetParent(null, false);
                    transform.position = position;
                    transform.rotation = rotation;
                }
                clone.components.Add(copy);
            }
            Engine.WakeDuringPlay(clone);
            return original is GameObject ? clone as T : clone.components[source.components.IndexOf(original as Component)] as T;
        }

        public static void Destroy(Object obj)
        {
            // The object counts as destroyed at once, so the bool test fails in the same frame,
            // whereas Unity destroys objects only after the current Update loop.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
                // Only this object's components are marked; its children stay, unlike Unity, which
                // destroys them with the parent.
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        public bool activeSelf = true;

        /// <summary>
        /// Adds the object to the scene. A RectTransform among the components replaces the plain
        /// transform, as for the engine's UI objects.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                Attach((Component)Activator.CreateInstance(type));
            }
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes: Awake runs at the next Frame rather than at once as in Unity, and
        /// no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.WakeDuringPlay(this);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Calls the named method on every behaviour of this object and of each of its parents.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so a missing receiver raises no error even with
            // RequireReceiver, as it does in Unity.
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (MonoBehaviour behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    behaviour.GetType().GetMethod(methodName, Engine.flags)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, new[] { value }, null);
                }
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;

        public Transform parent => parentTransform;

        /// <summary>
        /// Scale is left out when the world pose is kept, whereas Unity also adjusts the local
        /// scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parentTransform = parent;
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The host's side: the scene's objects and the frame loop. Each frame wakes what is new, starts
    /// what has not started, then runs Update, the coroutines that are due and OnGUI on every active
    /// behaviour. What the start builds before play wakes at the first frame.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static Action sceneToLoad;
        static bool playing;
        static int frameCount;
        static List<(MonoBehaviour owner, IEnumerator routine, float until, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            sceneToLoad = null;
            playing = false;
            Time.time = 0;
            Time.timeScale = 1;
            Cursor.visible = true;
            Input.held.Clear();
            Input.pressed.Clear();
            Input.axes.Clear();
            PlayerPrefs.ints.Clear();
        }

        public static void Frame(float step)
        {
            if (sceneToLoad != null)
            {
                // The old scene ends; the new one is built and wakes in this frame.
                Action build = sceneToLoad;
                sceneToLoad = null;
                objects.Clear();
                coroutines.Clear();
                playing = false;
                build();
            }
            playing = true;
            frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            live.ForEach(Wake);
            foreach (MonoBehaviour behaviour in live.Where(b => b.isActiveAndEnabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            live.ForEach(b => Send(b, "Update"));
            foreach (var c in coroutines.ToArray())
            {
                if (c.frame < frameCount && Time.time >= c.until && c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                    Resume(c.owner, c.routine);
                }
            }
            GUILayout.labels.Clear();
            live.ForEach(b => Send(b, "OnGUI"));
        }

        internal static void WakeDuringPlay(GameObject gameObject)
        {
            if (playing && gameObject.activeInHierarchy)
            {
                gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(Wake);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                coroutines.Add((owner, routine, Time.time + wait, frameCount));
            }
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            if (behaviour.isActiveAndEnabled)
            {
                Call(behaviour, message);
            }
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(message, flags, Type.EmptyTypes);
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    /// <summary>
    /// Held keys and buttons, keys pressed this frame and axes; the start sets them.
    /// </summary>
    public static class Input
    {
        public static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        /// <summary>
        /// Buttons share the held set with keys, so any name counts as a button, unlike Unity,
        /// where button names come from the input settings and unknown ones throw.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public enum KeyCode { Return = 13, Escape = 27 }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    /// <summary>
    /// Nothing is drawn: the labels of the last frame are kept for the start to print.
    /// </summary>
    public static class GUILayout
    {
        public static List<string> labels = new List<string>();

        public static void Label(string text) => labels.Add(text);
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Values live only in memory and Engine.Reset clears them, unlike Unity, which keeps them
        /// between runs.
        /// </summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    /// <summary>
    /// Assets held in memory by name, as the editor stores them in a Resources folder.
    /// </summary>
    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;
    }

    public class HideInInspector : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
