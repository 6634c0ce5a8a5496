// A plain stand-in of the Unity engine's objects, components and services: only what the game's
// scripts and the example use. Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Instantiate(original as GameObject, default, default);

        // A prefab carries the host's factory, which builds the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity clones any object, but here only a prefab registered with a factory can be
            // copied; a GameObject made in the scene has no factory, and this call throws.
            GameObject copy = original.factory();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Awaken();
            return copy;
        }

        /// <summary>
        /// Unity accepts a component and removes just that, and it waits until the frame ends. Here
        /// the whole object goes at once, and anything but a GameObject throws on the cast.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.alive = false;
            go.epoch++;
            Host.objects.Remove(go);
        }

        // Active objects only, as in Unity.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> factory;
        internal bool alive = true;
        // Counts deactivations, so that the coroutines started before one stop.
        internal int epoch;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        // A prefab: it stays out of the scene.
        internal GameObject(string name, Func<GameObject> factory)
        {
            this.name = name;
            this.factory = factory;
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => alive && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (!value) epoch++;
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield at once, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = gameObject, epoch = gameObject.epoch };
            Host.coroutines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal GameObject owner;
        internal int epoch;
        internal bool done;
    }

    public class WaitForFixedUpdate { }

    // The world position follows the parent's; rotation is the object's own.
    public class Transform : Component
    {
        Vector3 local;
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation;

        Vector3 origin => up == null ? default : up.position;
        public Vector3 position { get => origin + local; set => local = value - origin; }

        public Transform parent
        {
            get => up;
            set
            {
                Vector3 world = position;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += translation;

        /// <summary>
        /// Unity's LookAt turns the forward (z) axis toward the target; this one only sets a
        /// rotation about z that points the x axis at it.
        /// </summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            rotation.eulerAngles = new Vector3(0, 0, MathF.Atan2(d.y, d.x) * 180 / MathF.PI);
        }
    }

    // Orthographic, on a 1920x1080 screen at 100 pixels a unit, centred on the camera.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this takes any active camera,
        /// so the untagged one in the level counts.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 960) / 100, (p.y - 540) / 100, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * 100 + 960, d.y * 100 + 540, d.z);
        }
    }

    // Nothing is drawn: the particle system only keeps its start colour.
    public class ParticleSystem : Component
    {
        Color color;
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.color; set => system.color = value; }
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    // The host sets the cursor and the button each frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held, down;
        /// <summary>
        /// Unity tells the buttons apart by index; here every index reads the one button the host
        /// sets.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
    }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static Object Load(string path) => prefabs.GetValueOrDefault(path);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // The load takes effect when the frame is over, as in Unity.
    public static class SceneManager
    {
        internal static string active, pending;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
