// Stand-in for Unity's 2D physics messages (UnityEngine): box colliders that send
// OnTriggerEnter2D and OnCollisionEnter2D/Stay2D/Exit2D. Rigidbody2D only keeps what is set; the
// engine's own physics is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public bool simulated = true;

        /// <summary>
        /// Velocity jumps at once by force / mass here; in Unity the default force mode applies the
        /// force over the next physics step, scaled by its time.
        /// </summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * (1f / mass); }
    }

    /// <summary>A box of size, centred at offset on its object.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.TransformPoint(offset), b = other.transform.TransformPoint(other.offset);
            Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
            // Boxes are compared axis-aligned, so rotation is ignored; Unity's BoxCollider2D turns
            // with its transform.
            return Math.Abs(a.x - b.x) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
                && Math.Abs(a.y - b.y) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            var colliders = new List<Collider2D>();
            foreach (GameObject root in Engine.roots.ToArray())
            {
                colliders.AddRange(Array.FindAll(root.GetComponentsInChildren<Collider2D>(), c => c.enabled));
            }
            foreach (var gone in contacts.Where(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2)).ToList())
            {
                contacts.Remove(gone);
                Exit(gone);
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool moving = (ra != null && ra.simulated) || (rb != null && rb.simulated);
                    bool touching = moving && ra != rb && a.Overlaps(b);
                    bool was = contacts.Contains((a, b));
                    if (touching && (a.isTrigger || b.isTrigger))
                    {
                        if (!was)
                        {
                            contacts.Add((a, b));
                            Send(a, "OnTriggerEnter2D", b);
                            Send(b, "OnTriggerEnter2D", a);
                        }
                    }
                    else if (touching)
                    {
                        contacts.Add((a, b));
                        string message = was ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        Send(a, message, new Collision2D { collider = b });
                        Send(b, message, new Collision2D { collider = a });
                    }
                    else if (was)
                    {
                        contacts.Remove((a, b));
                        Exit((a, b));
                    }
                }
            }
        }

        static void Exit((Collider2D a, Collider2D b) pair)
        {
            // Trigger pairs end silently here and get no stay message while they overlap; Unity
            // sends OnTriggerExit2D and OnTriggerStay2D.
            if (!pair.a.isTrigger && !pair.b.isTrigger)
            {
                Send(pair.a, "OnCollisionExit2D", new Collision2D { collider = pair.b });
                Send(pair.b, "OnCollisionExit2D", new Collision2D { collider = pair.a });
            }
        }

        /// <summary>To the collider's object and to the object of the Rigidbody2D above it.</summary>
        static void Send(Collider2D c, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg);
            Rigidbody2D body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject)
            {
                body.gameObject.SendMessage(message, arg);
            }
        }
    }
}
