// A plain stand-in of the Unity engine's 2D physics: gravity, overlap of circles and axis-aligned boxes
// (rotation ignored), trigger and collision messages, and raycasts. No collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public Transform transform { get; internal set; }
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();

    // Steps along the segment and returns the first collider on the mask's layers.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        List<Collider2D> colliders = Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) == 1).ToList();
        Vector2 unit = direction.normalized;
        // Unity casts exactly. Sampling every 0.05 units can step over a collider thinner than
        // that, and the hit carries only the collider.
        for (float s = 0; s <= distance; s += 0.05f)
        {
            Collider2D hit = colliders.FirstOrDefault(c => Distance(c, origin + unit * s, default) <= 0);
            if (hit != null) return new RaycastHit2D { collider = hit };
        }
        return default;
    }

    // How far the point is from the collider, grown by the given half size; 0 inside.
    static float Distance(Collider2D c, Vector3 point, Vector2 grow)
    {
        Vector2 d = point - c.transform.position;
        if (c is CircleCollider2D circle) return Math.Max(d.magnitude - circle.radius, 0);
        Vector2 half = ((BoxCollider2D)c).size * 0.5f + grow;
        return new Vector2(Math.Max(Math.Abs(d.x) - half.x, 0), Math.Max(Math.Abs(d.y) - half.y, 0)).magnitude;
    }

    static bool Overlap(Collider2D a, Collider2D b) =>
        a is CircleCollider2D circle ? Distance(b, a.transform.position, default) < circle.radius
        : b is CircleCollider2D ? Overlap(b, a)
        : Distance(a, b.transform.position, ((BoxCollider2D)b).size * 0.5f) <= 0;

    internal static void Step(float dt)
    {
        foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.velocity += new Vector2(0, -9.81f * body.gravityScale * dt);
            body.transform.position += (Vector3)(body.velocity * dt);
        }
        List<Collider2D> colliders = Colliders();
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
                if (colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
                    now.Add((colliders[i], colliders[j]));
        // Unity sends these messages only when one collider of the pair has a Rigidbody2D, and it
        // also sends stay and exit for collisions. Here any two overlapping colliders on different
        // objects get messages, and a collision gets only the enter message.
        foreach ((Collider2D a, Collider2D b) in now)
        {
            if (a.isTrigger || b.isTrigger)
                Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            else if (!touching.Contains((a, b)))
            {
                Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { transform = b.transform });
                Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { transform = a.transform });
            }
        }
        foreach ((Collider2D a, Collider2D b) in touching)
            if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) Send(a, b, "OnTriggerExit2D");
        touching = now;
    }

    static void Send(Collider2D a, Collider2D b, string message)
    {
        Host.Send(a.gameObject, message, b);
        Host.Send(b.gameObject, message, a);
    }
}
