// Stand-in for the Unity engine (UnityEngine): the objects, components and messages that the
// game's scripts use, run frame by frame by PlayerLoop. Not Unity; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Takes effect at once and sends no OnDestroy, whereas Unity waits for the end of the
        /// frame. A destroyed GameObject is only deactivated, which sends OnDisable, and its
        /// components leave PlayerLoop.live.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject g = obj as GameObject;
            if (g != null)
            {
                g.SetActive(false);
                g.components.ForEach(c => PlayerLoop.live.Remove(c));
                return;
            }
            Component component = (Component)obj;
            MonoBehaviour b = component as MonoBehaviour;
            if (b != null && b.awoken && b.gameObject.activeSelf)
                PlayerLoop.Send(component, "OnDisable");
            component.gameObject.components.Remove(component);
            PlayerLoop.live.Remove(component);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = (GameObject)original;
            GameObject clone = new GameObject(prefab.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = prefab.transform.localScale;
            // A prefab's components carry no field values here, so a new one of each type is its copy.
            foreach (Component c in prefab.components.Skip(1))
                clone.AddComponent(c.GetType());
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene;
        public Transform transform;
        public bool activeSelf { get; private set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            activeSelf = true;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene)
            {
                PlayerLoop.live.Add(c);
                if (!PlayerLoop.building)
                    PlayerLoop.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only this object's own components react. Unlike in Unity, children under its transform
        /// stay active and keep getting messages.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (!inScene || PlayerLoop.building)
                return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (value)
                    PlayerLoop.Wake(b);
                else if (b.awoken)
                {
                    b.routines.Clear();
                    PlayerLoop.Send(b, "OnDisable");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        // Scale is not passed on to children.
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    public class MonoBehaviour : Component
    {
        internal class Routine { public string name; public IEnumerator steps; public float at; }

        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();
        List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        public void StartCoroutine(string methodName)
        {
            Routine r = new Routine { name = methodName, steps = (IEnumerator)PlayerLoop.Send(this, methodName) };
            routines.Add(r);
            Step(r);
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.Key == methodName);
        }

        void Step(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            // null waits for the next frame.
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.at = Time.time + (wait != null ? wait.seconds : Time.deltaTime);
        }

        internal void RunTimers()
        {
            foreach (KeyValuePair<string, float> i in invokes.ToArray())
                if (Time.time >= i.Value && invokes.Remove(i))
                    PlayerLoop.Send(this, i.Key);
            foreach (Routine r in routines.ToArray())
                if (Time.time >= r.at && routines.Contains(r))
                    Step(r);
        }
    }

    /// <summary>
    /// Runs the scripts as the Unity player does: Awake and OnEnable when a component comes alive,
    /// Start before its first Update, then each frame Update, Invoke and coroutines, LateUpdate
    /// and OnGUI.
    /// </summary>
    public static class PlayerLoop
    {
        // The scene's components, in creation order.
        public static List<Component> live = new List<Component>();
        internal static bool building;

        /// <summary>Calls the component's method of that name; an exception in it is logged, as Unity does.</summary>
        public static object Send(Component c, string message, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m == null ? null : m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || !b.gameObject.activeSelf)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.gameObject.activeSelf)
                Send(b, "OnEnable");
        }

        /// <summary>Builds a scene: its objects and fields are set by build before any wakes.</summary>
        internal static void Build(Action build)
        {
            foreach (GameObject g in live.Select(c => c.gameObject).Distinct().ToArray())
                Object.Destroy(g);
            building = true;
            build();
            building = false;
            foreach (Component c in live.ToArray())
                Wake(c);
        }

        // The components that get messages now: alive, awake and active.
        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>().ToArray())
                if (b.awoken && b.gameObject.activeSelf && live.Contains(b))
                    yield return b;
        }

        /// <summary>Runs one frame of Time.deltaTime seconds.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Running())
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Running())
                Send(b, "Update");
            foreach (MonoBehaviour b in Running())
                b.RunTimers();
            foreach (MonoBehaviour b in Running())
                Send(b, "LateUpdate");
            // Runs once a frame with whatever Event.current the host set, whereas Unity calls
            // OnGUI once for each GUI event, layout and repaint included.
            foreach (MonoBehaviour b in Running())
                Send(b, "OnGUI");
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Running())
                Send(b, "OnApplicationPause", paused);
        }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            // The first active camera in creation order, whatever its tag. Unity's Camera.main is
            // the first enabled camera tagged MainCamera.
            get { return PlayerLoop.live.OfType<Camera>().FirstOrDefault(c => c.gameObject.activeSelf); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 dir = new Vector3((position.x * 2 / Screen.width - 1) * tan * Screen.width / Screen.height,
                (position.y * 2 / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    /// <summary>An axis-aligned box: the transform's position is its centre, its scale its size.</summary>
    public class BoxCollider : Component
    {
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// A ray that starts inside a box hits it at distance 0, at the ray's origin, whereas Unity
        /// reports no hit on a collider the ray starts in.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider box in PlayerLoop.live.OfType<BoxCollider>().Where(b => b.gameObject.activeSelf))
            {
                Vector3 centre = box.transform.position, half = box.transform.localScale * 0.5f;
                float near = 0, far = best;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    float t1 = (centre[i] - half[i] - o) / d, t2 = (centre[i] + half[i] - o) / d;
                    if (d != 0)
                    {
                        near = MathF.Max(near, MathF.Min(t1, t2));
                        far = MathF.Min(far, MathF.Max(t1, t2));
                    }
                    else if (t1 > 0 || t2 < 0)
                        near = float.MaxValue;
                }
                if (near <= far)
                {
                    best = near;
                    hitInfo.point = ray.origin + ray.direction * near;
                }
            }
            return best < float.MaxValue;
        }
    }

    /// <summary>Holds the states, integers and trigger that the scripts set; moves no bones.</summary>
    public class Animator : Component
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();
        public string state = "";
        public string trigger = "";

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            integers.TryGetValue(name, out value);
            return value;
        }

        public void SetTrigger(string name)
        {
            // Holds one trigger at a time, so a second SetTrigger replaces the first. Unity keeps
            // each trigger parameter set until it is used.
            trigger = name;
        }

        public void ResetTrigger(string name)
        {
            if (trigger == name)
                trigger = "";
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads Resources/path.prefab beside the program: a text file naming, one a line, the
        /// types of the components that the prefab carries. Lines starting with # are comments.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file))
                return null;
            GameObject prefab = new GameObject(Path.GetFileName(path), false);
            foreach (string line in File.ReadAllLines(file).Where(l => l.Trim() != "" && !l.StartsWith("#")))
                prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line.Trim())).First(t => t != null));
            return prefab;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "dressup-ar");
        /// <summary>
        /// Fixed at Android unless a test sets it, whereas Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool quitting;

        public static int loadedLevel { get { return SceneManager.current; } }
        public static string loadedLevelName { get { return SceneManager.scenes[SceneManager.current].name; } }

        /// <summary>
        /// Only raises the flag that the host's loop reads, whereas Unity's Quit closes the player.
        /// </summary>
        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Time
    {
        // A power of two, so that seconds add up exactly.
        public static float deltaTime = 1 / 64f;
        public static float time;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>What the player's fingers and mouse do this frame; the host sets it.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool anyKey;
        public static Vector2 mouseAxes;

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static float GetAxis(string axisName)
        {
            // Only the two mouse axes, fed from mouseAxes, are known; any other name gives 0.
            // Unity throws for an axis missing from its input settings.
            return axisName == "Mouse X" ? mouseAxes.x : axisName == "Mouse Y" ? mouseAxes.y : 0;
        }
    }

    public enum EventType
    {
        MouseDown,
        MouseDrag,
        Repaint
    }

    public class Event
    {
        public static Event current = new Event();
        public EventType type = EventType.Repaint;
        public Vector2 delta;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Sprite : Object
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored and AddComponent never adds it, whereas Unity adds the required
        /// component along with the one asked for.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
