// A plain stand-in of the Unity engine's player loop, with the few members a host needs to drive it:
// run a frame, set the mouse, register the prefabs and the scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Host
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

    public static void AddPrefab(string name, Func<GameObject> factory) => Resources.prefabs[name] = new GameObject(name, factory);
    public static void AddScene(string name, Action build) => scenes[name] = build;

    // The cursor in screen pixels; a button that was up last frame counts as pressed down.
    public static void SetMouse(float x, float y, bool button)
    {
        Input.mousePosition = new Vector3(x, y);
        Input.down = button && !Input.held;
        Input.held = button;
    }

    // One frame is one fixed step of 0.02 s; at timeScale 0 time, FixedUpdate and physics stand still.
    public static void Frame()
    {
        if (SceneManager.pending != null) Load();
        for (MonoBehaviour b; (b = Behaviours().FirstOrDefault(m => !m.started)) != null;)
        {
            b.started = true;
            Send(b, "Start");
        }
        Time.deltaTime = 0.02f * Time.timeScale;
        if (Time.timeScale > 0)
        {
            Time.time += Time.deltaTime;
            Each("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Resume(true);
        }
        Each("Update");
        Resume(false);
    }

    static void Load()
    {
        SceneManager.active = SceneManager.pending;
        SceneManager.pending = null;
        objects.Clear();
        coroutines.Clear();
        Physics2D.touching.Clear();
        scenes[SceneManager.active]();
        Awaken();
    }

    static IEnumerable<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled);

    // Awake for every new behaviour, once the scene or the copy is whole.
    internal static void Awaken()
    {
        foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
        {
            b.awoken = true;
            Send(b, "Awake");
        }
    }

    static void Each(string message)
    {
        foreach (MonoBehaviour b in Behaviours().ToList())
            if (b.started && b.gameObject.activeInHierarchy) Send(b, message);
    }

    internal static void Send(GameObject go, string message, object argument)
    {
        if (go.activeInHierarchy)
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, argument);
    }

    // Messages are found by name, private ones too; exceptions are not caught.
    static void Send(MonoBehaviour b, string message, params object[] arguments) =>
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);

    // Runs a coroutine to its next yield; it stops once its object is deactivated or destroyed.
    internal static void Step(Coroutine c)
    {
        c.done = c.owner.epoch != c.epoch || !c.routine.MoveNext();
        if (!c.done && c.routine.Current is Coroutine inner && inner.done) Step(c);
    }

    // The fixed pass resumes what waits on WaitForFixedUpdate, the frame's pass all else.
    static void Resume(bool fixedPass)
    {
        foreach (Coroutine c in coroutines.ToList())
            if (!c.done && (c.routine.Current is Coroutine inner ? inner.done : (c.routine.Current is WaitForFixedUpdate) == fixedPass)) Step(c);
        coroutines.RemoveAll(c => c.done);
    }
}
