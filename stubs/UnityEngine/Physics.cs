// A stand-in for the Unity engine: box colliders, bodies, overlap queries and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

// An axis-aligned box of size times the scale, centred on its object.
public class Collider2D : Component {
    public Vector2 size = new Vector2(1, 1);

    internal Vector2 center => transform.position;

    internal Vector2 half
    {
        get
        {
            Vector3 scale = transform.lossyScale;
            return new Vector2(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y)) * 0.5f;
        }
    }
}

public class Rigidbody2D : Component {
    public Vector2 velocity;
    public float mass = 1;
    public float gravityScale = 1;

    public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);

    public void MovePosition(Vector2 position) => transform.position = position;
}

public class Collision2D
{
    public Collider2D collider;
    public GameObject gameObject;
}

public struct RaycastHit2D
{
}

public static class Physics2D
{
    public static Vector2 gravity = new Vector2(0, -9.81f);

    // Pairs of colliders in contact at the last step; the first of each has a body.
    static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

    public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
    {
        return Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(point, size * 0.5f, c.center, c.half, 0).x > 0);
    }

    // No caller reads the hit.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new RaycastHit2D();

    // Moves each body by its velocity, pushes it out of colliders that have no body, and sends
    // OnCollisionEnter2D to both sides of each contact that has just begun.
    internal static void Simulate()
    {
        List<Collider2D> colliders = Colliders();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        foreach (Collider2D collider in colliders)
        {
            Rigidbody2D body = collider.GetComponent<Rigidbody2D>();
            if (body == null)
            {
                continue;
            }
            body.velocity += gravity * (body.gravityScale * Time.fixedDeltaTime);
            collider.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            foreach (Collider2D other in colliders.Where(c => c.gameObject != collider.gameObject))
            {
                Vector2 depth = Overlap(collider.center, collider.half, other.center, other.half, 0.01f);
                if (depth.x <= 0)
                {
                    continue;
                }
                touching.Add((collider, other));
                if (other.GetComponent<Rigidbody2D>() == null)
                {
                    PushOut(collider, body, other, depth - new Vector2(0.01f, 0.01f));
                }
            }
        }
        foreach ((Collider2D a, Collider2D b) in touching.Except(contacts).ToList())
        {
            Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, gameObject = b.gameObject });
            if (b.GetComponent<Rigidbody2D>() == null)
            {
                Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, gameObject = a.gameObject });
            }
        }
        contacts = touching;
    }

    static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().ToList();

    // How deep two boxes, widened by the margin, overlap on each axis; x is 0 where they don't.
    static Vector2 Overlap(Vector2 centerA, Vector2 halfA, Vector2 centerB, Vector2 halfB, float margin)
    {
        float x = halfA.x + halfB.x + margin - Mathf.Abs(centerA.x - centerB.x);
        float y = halfA.y + halfB.y + margin - Mathf.Abs(centerA.y - centerB.y);
        return x > 0 && y > 0 ? new Vector2(x, y) : new Vector2();
    }

    // Along the shallower axis, zeroing the velocity that drives the body in.
    static void PushOut(Collider2D collider, Rigidbody2D body, Collider2D other, Vector2 depth)
    {
        if (depth.x <= 0 || depth.y <= 0)
        {
            return;
        }
        Vector2 away = collider.center - other.center;
        if (depth.x < depth.y)
        {
            float side = away.x < 0 ? -1 : 1;
            collider.transform.position += new Vector3(side * depth.x, 0, 0);
            body.velocity.x = body.velocity.x * side < 0 ? 0 : body.velocity.x;
        }
        else
        {
            float side = away.y < 0 ? -1 : 1;
            collider.transform.position += new Vector3(0, side * depth.y, 0);
            body.velocity.y = body.velocity.y * side < 0 ? 0 : body.velocity.y;
        }
    }
}
