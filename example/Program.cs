// The start. It does Unity's part and no more: builds the scene and the prefabs that the scripts look
// up, runs the frame loop, turns typed mouse commands into the engine's input and prints the screen.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The cursor starts at the centre of the 1920x1080 screen and keeps the last hold position, so a
/// wait leaves it where the previous hold put it, with the button up.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Setup();
        float x = 960, y = 540;
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int n = 0;
            float hx = 0, hy = 0;
            // A command needs its exact word count and numbers that parse. Anything else, an empty
            // line included, prints the usage and plays no frame. A negative N parses but plays no
            // frame, and the screen is still printed.
            bool wait = w.Length == 2 && w[0] == "wait" && int.TryParse(w[1], out n);
            bool hold = w.Length == 4 && w[0] == "hold" && float.TryParse(w[1], out hx) && float.TryParse(w[2], out hy) && int.TryParse(w[3], out n);
            if (!wait && !hold)
            {
                Console.WriteLine("commands: wait N (N frames, button up) | hold X Y N (N frames, button down at screen pixel X,Y)");
                continue;
            }
            if (hold) (x, y) = (hx, hy);
            Play(n, hold, x, y);
            Console.WriteLine(Screen());
        }
    }

    // Registers the prefabs and the level; the first frame loads it.
    public static void Setup()
    {
        Host.AddPrefab("FireBall", Ball);
        Host.AddPrefab("WildFire", Flame);
        Host.AddPrefab("VFX_Follow", () => new GameObject("VFX_Follow"));
        Host.AddScene("Level", Level);
        SceneManager.LoadScene("Level");
    }

    /// <summary>
    /// The same mouse state is set before every frame. Host.SetMouse reports a press only when the
    /// button is down after an up frame, so a hold of N frames is one press, and two holds in a row
    /// give no second press.
    /// </summary>
    public static void Play(int frames, bool hold, float x, float y)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.SetMouse(x, y, hold);
            Host.Frame();
        }
    }

    /// <summary>
    /// Only active objects are found, so hidden panels and deactivated balls are left out. Balls
    /// are printed in screen pixels through the cursor's own mapping, so a printed position can be
    /// given straight to hold. Newlines in the score are replaced to keep the status on one line.
    /// </summary>
    static string Screen()
    {
        Camera camera = Camera.main;
        UIManager ui = GameManager.uim;
        var panels = new[] { ui.gamePanel, ui.overPanel, ui.startPanel, ui.finishPanel }.Where(p => p.gameObject.activeSelf).Select(p => p.gameObject.name);
        var balls = Object.FindObjectsOfType<FireBall>().Select(b => camera.WorldToScreenPoint(b.transform.position)).Select(p => $"{p.x:0},{p.y:0}");
        Vector3 view = camera.transform.position;
        return $"t={Time.time:0.00} scale={Time.timeScale} panels={string.Join(",", panels)} score={ui.scoreDisplayer.text.Replace('\n', ' ')} " +
            $"balls={string.Join(";", balls)} flames={Object.FindObjectsOfType<WildFire>().Length} view={view.x:0.00},{view.y:0.00}";
    }

    static void Level()
    {
        Transform manager = Make("GameManager").AddComponent<GameManager>().transform;
        Make("InputManager", parent: manager).AddComponent<InputManager>();
        Transform ui = Make("UI", parent: Make("UIManager", parent: manager).AddComponent<UIManager>().transform).transform;
        Make("Score", parent: Make("Game", parent: ui).transform).AddComponent<Text>();
        Make("Over", parent: ui);
        Make("Start", parent: ui);
        Make("Finish", parent: ui).SetActive(false);

        // 19.2 by 10.8 units is the 1920x1080 screen at 100 pixels a unit, so this trigger box
        // covers exactly what the camera shows.
        GameObject view = Block("BackGround", 0, 0, 19.2f, 10.8f, "Boundary", true);
        view.AddComponent<Rigidbody2D>().gravityScale = 0;
        view.AddComponent<BackGround>();
        // As a child of the background, the camera moves with it; the z of -10 leaves the stub's
        // screen x and y unchanged.
        Make("Camera", parent: view.transform).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        Torch(12, 0, 1);
        GameObject wall = Block("Wall", 17, -4, 1, 3, "Barrier");
        // The tests take the wall off layer 10 to let a flame see past it.
        wall.layer = 10;
        wall.AddComponent<Wall>();
        Torch(22, 2, 2);
        Serialize(Block("Rotation", 26, 4.5f, 0.5f, 2, "Barrier").AddComponent<Rotation>(), "angle", 2f);
        Serialize(Serialize(Block("Swing", 26, -4.5f, 0.5f, 2, "Barrier").AddComponent<Swing>(), "angle", 30f), "speed", 2f);
        Block("TurnMark", 30, 5.2f, 1, 0.2f, "TurnMark").AddComponent<TurnMark>().newVerticalVelocity = 0.5f;
        // It is 40 units tall, so a ball at any height in the view meets it once the ball's x
        // passes 34 - 0.5 - 0.3 = 33.2.
        Block("Goal", 34, 0, 1, 40, "GameOver", true);
    }

    static void Torch(float x, float y, int count)
    {
        GameObject torch = Make("Torch", x, y);
        CircleCollider2D collider = torch.AddComponent<CircleCollider2D>();
        collider.radius = 0.2f;
        collider.isTrigger = true;
        Serialize(torch.AddComponent<Torch>(), "instantiateCount", count);
    }

    static GameObject Ball()
    {
        // It is not a trigger, so it gets collision messages from barrier blocks and trigger
        // messages from triggers such as the boundary and flames. Its gravity scale stays at 1.
        GameObject ball = Make("FireBall", tag: "FireBall");
        ball.AddComponent<CircleCollider2D>().radius = 0.3f;
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<FireBall>().color = new Color(1, 0.5f, 0);
        // It is made at the origin like the ball, so it sits at the ball's centre and keeps that
        // offset when the copy is moved.
        Make("Particles", parent: ball.transform).AddComponent<ParticleSystem>();
        return ball;
    }

    static GameObject Flame()
    {
        GameObject flame = Make("WildFire");
        // A trigger with the default radius of 0.5 and no body, so the flame does not fall.
        flame.AddComponent<CircleCollider2D>().isTrigger = true;
        flame.AddComponent<WildFire>().color = new Color(1, 0.9f, 0.3f);
        Make("Particles", parent: flame.transform).AddComponent<ParticleSystem>();
        return flame;
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", Transform parent = null)
    {
        // x and y are world coordinates: the parent setter keeps the world position and the
        // position is set after it, so a child left at (0,0) sits at the world origin, not on its
        // parent.
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static GameObject Block(string name, float x, float y, float width, float height, string tag, bool trigger = false)
    {
        GameObject go = Make(name, x, y, tag);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    // Sets a serialized private field, as Unity's serializer does.
    static T Serialize<T>(T script, string field, object value)
    {
        // These flags find only fields declared on T itself, not private ones of a base class. A
        // name that matches none gives null, and the SetValue call throws.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        return script;
    }
}
