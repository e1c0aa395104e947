// Stand-in for the Unity engine (namespace UnityEngine). Unity is the host and is not rebuilt:
// this holds only the members that the project calls, behaving as Unity does where the scripts depend
// on it, and EngineStandIn does the host's part that a run needs (frames, key releases, Resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Copies the whole object with its children; each component is made by its constructor,
        /// then takes the original's value fields and object references.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject is accepted here, and passing a component throws
            // InvalidCastException; Unity's Instantiate also clones a component with its object
            // and returns the cloned component.
            return EngineStandIn.Copy((GameObject)original);
        }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // This takes effect at once: the object reads as null and leaves the scene at this
            // call, and no OnDisable or OnDestroy runs. Unity delays destruction to the end of the
            // frame and calls those methods.
            obj.destroyed = true;
            if (!(obj is GameObject))
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform)
            {
                Destroy(child.gameObject);
            }
            go.transform.parent = null;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            EngineStandIn.scene.Remove(go);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineStandIn.scene)
            {
                foreach (Component component in go.components)
                {
                    if (go.activeInHierarchy && type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object left, Object right)
        {
            bool leftNull = (object)left == null || left.destroyed;
            bool rightNull = (object)right == null || right.destroyed;
            return leftNull || rightNull ? leftNull && rightNull : ReferenceEquals(left, right);
        }

        public static bool operator !=(Object left, Object right)
        {
            return !(left == right);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives the bare name, so UIManager's log shows window names only; Unity's ToString
            // appends the type in parentheses, as in "Menu (MenuWindow)".
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineStandIn.scene.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; internal set; }

        public bool active
        {
            get { return activeSelf; }
            set { SetActive(value); }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake is triggered here, on behaviours not yet awoken; Unity also calls
            // OnEnable or OnDisable on the behaviours whose active state in the hierarchy changes.
            activeSelf = value;
            EngineStandIn.Wake(this);
        }

        /// <summary>
        /// Adds the components that T requires first; the new component wakes when the object is
        /// active, else on its activation.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(c => need.type.IsInstanceOfType(c)))
                {
                    AddComponent(need.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            EngineStandIn.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public void SendMessage(string methodName)
        {
            bool heard = false;
            foreach (Component component in components.ToArray())
            {
                heard |= component is MonoBehaviour && EngineStandIn.Call(component, methodName);
            }
            if (!heard)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized]
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing, so a started coroutine cannot be stopped singly; Unity returns a
        /// Coroutine handle for StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineStandIn.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineStandIn.routines.RemoveAll(r => r.owner == this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        Transform mParent;
        [NonSerialized]
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return mParent; }
            // Local position, scale and rotation stay unchanged, so the world pose follows the new
            // parent; Unity's parent setter keeps the world pose by adjusting the local values
            // instead.
            set
            {
                if ((object)mParent != null)
                {
                    mParent.children.Remove(this);
                }
                mParent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        /// <summary>
        /// World position through the parents' positions; rotation and scale are not applied.
        /// </summary>
        public Vector3 position
        {
            get
            {
                Vector3 up = parent == null ? Vector3.zero : parent.position;
                return new Vector3(up.x + localPosition.x, up.y + localPosition.y, up.z + localPosition.z);
            }
        }

        public Transform Find(string name)
        {
            // Matches a direct child's name only; Unity's Find also accepts a path such as "a/b"
            // through descendants.
            return children.Find(child => child.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class Camera : Component
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineStandIn.scene)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && go.activeInHierarchy && cam != null)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Orthographic: the view is 2 * orthographicSize high around the camera's position and
        /// is drawn over the camera's rect of the screen; pixels count from the bottom-left.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = rect.height * Screen.height / (2f * orthographicSize);
            Vector3 eye = transform.position;
            return new Vector3((rect.x + rect.width / 2f) * Screen.width + (position.x - eye.x) * pixelsPerUnit,
                (rect.y + rect.height / 2f) * Screen.height + (position.y - eye.y) * pixelsPerUnit,
                position.z - eye.z);
        }
    }

    public class BoxCollider : Component
    {
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// Applies at once and ignores fullscreen; Unity applies a resolution switch only when the
        /// current frame finishes, so Screen.width and height change later there.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static bool operator ==(Rect left, Rect right)
        {
            return left.x == right.x && left.y == right.y && left.width == right.width && left.height == right.height;
        }

        public static bool operator !=(Rect left, Rect right)
        {
            return !(left == right);
        }

        public override bool Equals(object other)
        {
            return other is Rect && this == (Rect)other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, width, height);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
        public static readonly Vector3 one = new Vector3(1f, 1f, 1f);
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            // Uses the default float format, so 0.5 prints as 0.5 and 1 as 1; Unity prints each
            // coordinate with fixed decimals.
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public enum KeyCode
    {
        Backspace = 8,
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return EngineStandIn.keysUp.Contains(key);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject asset;
            EngineStandIn.resources.TryGetValue(path, out asset);
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in a file beside the program, so that values last to the next run.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Store store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();

        static void Save()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return store.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            store.ints[key] = value;
            // Each set writes the whole file immediately; Unity keeps changes in memory and writes
            // them on PlayerPrefs.Save or on quitting.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return store.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            store.strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>
    /// The host's part that Unity plays: the scene's live objects, Resources assets, frames and
    /// key releases.
    /// </summary>
    public static class EngineStandIn
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static float time;

        /// <summary>
        /// Resources.Load(path) returns the asset from now on; the asset leaves the scene, so
        /// only its copies are found and played.
        /// </summary>
        public static void PlaceInResources(string path, GameObject asset)
        {
            resources[path] = asset;
            foreach (Transform part in asset.GetComponentsInChildren<Transform>(true))
            {
                scene.Remove(part.gameObject);
            }
        }

        /// <summary>
        /// Plays one frame: Start once on each new behaviour, Update, the coroutines whose wait is
        /// over, then LateUpdate; Input.GetKeyUp reads true for the released keys in this frame.
        /// </summary>
        public static void PlayFrame(float deltaTime, params KeyCode[] released)
        {
            time += deltaTime;
            keysUp.UnionWith(released);
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            CallLive("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner && routine.resumeAt <= time && routines.Contains(routine))
                {
                    Step(routine);
                }
            }
            CallLive("LateUpdate");
            keysUp.Clear();
        }

        /// <summary>
        /// Destroys the scene and forgets the assets, coroutines and clock, for a fresh run.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
            {
                Object.Destroy(go);
            }
            resources.Clear();
            routines.Clear();
            keysUp.Clear();
            time = 0f;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    live.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
                }
            }
            return live;
        }

        static void CallLive(string methodName)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour)
                {
                    Call(behaviour, methodName);
                }
            }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = time + (wait == null ? 0f : wait.seconds);
        }

        /// <summary>
        /// Calls Awake once on each behaviour of the object and below it that is now active.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        internal static bool Call(Component target, string methodName)
        {
            for (Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return true;
                }
            }
            return false;
        }

        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> made = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, made);
            foreach (KeyValuePair<Object, Object> pair in made)
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component) && type != typeof(GameObject); type = type.BaseType)
                {
                    // Copies every instance field not marked NonSerialized, private ones included,
                    // but only value types, strings and engine-object references. Unity's
                    // Instantiate copies only serialized fields (public or marked SerializeField),
                    // and also deep-copies serializable class fields, lists and arrays.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        object value = field.GetValue(pair.Key);
                        Object reference = value as Object;
                        if ((object)reference != null)
                        {
                            // A reference inside the copied tree points at its copy.
                            Object inCopy;
                            field.SetValue(pair.Value, made.TryGetValue(reference, out inCopy) ? inCopy : reference);
                        }
                        else if (field.FieldType.IsValueType || field.FieldType == typeof(string))
                        {
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> made)
        {
            GameObject copy = new GameObject(original.name);
            copy.layer = original.layer;
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            made[original] = copy;
            made[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    Component twin = (Component)Activator.CreateInstance(component.GetType(), true);
                    twin.gameObject = copy;
                    copy.components.Add(twin);
                    made[component] = twin;
                }
            }
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, copy.transform, made);
            }
            return copy;
        }
    }
}
