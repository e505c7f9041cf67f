// Stand-in for the Unity engine: only the types and members that the game's scripts, PlayArea, the
// start and the tests call, doing plain work. There is no renderer and no physics solver: a
// Rigidbody only carries its transform along at its velocity, and contacts, triggers and touches
// come from the host (the start), as physics and the touch screen would deliver them.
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

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // As in the engine, a destroyed object compares equal to null and tests false.
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only an empty object with the original's name plus (Clone) is made at the given pose;
        /// Unity copies the original with its components and children.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The object, its components and its children count as destroyed at once and test false
        /// straight away; Unity waits until after the current Update loop.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in obj.transform.children)
            {
                Destroy(child.gameObject);
            }
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        internal bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Call(component, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (!gameObject.activeInHierarchy)
            {
                return new T[0];
            }
            return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName)
        {
            IEnumerator body = (IEnumerator)Engine.Call(this, methodName, null);
            Engine.Resume(new Engine.Routine { owner = this, name = methodName, body = body });
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine routine in Engine.routines.Where(r => r.owner == this && r.name == methodName))
            {
                routine.stopped = true;
            }
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: moving a parent does not carry its children, unlike Unity, where
        /// children follow their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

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

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles => rotation.eulerAngles;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return InverseTransformDirection(new Vector3(x, y, z) - position);
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
            double yaw = Math.Atan2(d.x, d.z);
            rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// A fixed 0.02 s step scaled by timeScale, where Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;

        public static float fixedDeltaTime => 0.02f;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held only in memory for the process, unlike Unity, which saves PlayerPrefs to disk.
        /// </summary>
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;
    }

    public class Collider : Component
    {
    }

    public struct WheelHit
    {
        public Collider collider;
    }

    public class WheelCollider : Collider
    {
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;
        /// <summary>
        /// What the wheel rests on, said by the host; null when the wheel is in the air.
        /// </summary>
        public Collider ground;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit { collider = ground };
            return ground != null;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only sets the flag, which stays true until Stop, unlike Unity, where it turns false
            // when a clip that does not loop ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Texture : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// The art is missing: a blank, inactive placeholder named after the path.
        /// </summary>
        public static Object Load(string path)
        {
            // Unlike Unity, which returns the asset at the path or null, this returns an inactive
            // empty GameObject named after the path.
            GameObject placeholder = new GameObject(path);
            placeholder.SetActive(false);
            return placeholder;
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal string scene;
    }

    public static class Application
    {
        public static AsyncOperation LoadLevelAsync(string name)
        {
            // The scene switches in one step at the end of the Frame where activation is allowed,
            // rather than loading over several frames in the background as in Unity.
            Engine.pending = new AsyncOperation { scene = name };
            return Engine.pending;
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

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The engine's loop. Scenes are registered by name as builders; loading one removes every
    /// object not kept by DontDestroyOnLoad, runs its builder, then calls Awake on each new
    /// component. A frame calls Start once, then FixedUpdate, Update, the coroutines and
    /// LateUpdate, each only for enabled components on active objects. Frames do not wait for the
    /// wall clock.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public bool stopped;
            public float wakeAt;
            public int ranInFrame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static AsyncOperation pending;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<Component> started = new HashSet<Component>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float time;
        static int frame;

        public static void Register(string name, Action builder)
        {
            scenes[name] = builder;
        }

        /// <summary>
        /// Destroys everything, kept objects too, and sets the clock back, for a new run.
        /// </summary>
        public static void Reset()
        {
            objects.ForEach(Object.Destroy);
            objects.Clear();
            routines.Clear();
            started.Clear();
            pending = null;
            time = 0;
            frame = 0;
        }

        public static void Load(string name)
        {
            foreach (GameObject go in objects.Where(o => !Root(o).kept).ToList())
            {
                Object.Destroy(go);
            }
            objects.RemoveAll(o => o.destroyed);
            int first = objects.Count;
            scenes[name]();
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                foreach (Component component in go.components.Where(c => !c.destroyed).ToList())
                {
                    Call(component, "Awake", null);
                }
            }
        }

        static GameObject Root(GameObject go)
        {
            return go.transform.parent == null ? go : Root(go.transform.parent.gameObject);
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            foreach (Behaviour behaviour in Behaviours())
            {
                if (started.Add(behaviour))
                {
                    Call(behaviour, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame to keep a fixed step.
            Send("FixedUpdate");
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            Send("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.enabled && routine.owner.gameObject.activeInHierarchy && routine.ranInFrame < frame && time >= routine.wakeAt)
                {
                    Resume(routine);
                }
            }
            Send("LateUpdate");
            objects.RemoveAll(o => o.destroyed);
            routines.RemoveAll(r => r.stopped || r.owner.destroyed);
            if (pending != null && pending.allowSceneActivation)
            {
                string scene = pending.scene;
                pending = null;
                Load(scene);
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield: WaitForSeconds resumes it once that much scaled
        /// time has passed, anything else on the next frame.
        /// </summary>
        internal static void Resume(Routine routine)
        {
            routine.ranInFrame = frame;
            if (!routine.stopped && routine.body.MoveNext() && !routine.stopped)
            {
                WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                routine.wakeAt = time + (wait == null ? 0 : wait.seconds);
                if (!routines.Contains(routine))
                {
                    routines.Add(routine);
                }
            }
            else
            {
                routines.Remove(routine);
            }
        }

        internal static IEnumerable<GameObject> Active()
        {
            return objects.Where(o => o.activeInHierarchy).ToList();
        }

        static List<Behaviour> Behaviours()
        {
            return Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled).ToList();
        }

        static void Send(string message)
        {
            foreach (Behaviour behaviour in Behaviours())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, message, null);
                }
            }
        }

        /// <summary>
        /// Calls a message by name, public or not, as the engine does; nothing when there is none.
        /// </summary>
        internal static object Call(Component target, string name, object value)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                methods[(type, name)] = method;
            }
            if (method == null)
            {
                return null;
            }
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}
