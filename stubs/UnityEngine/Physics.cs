// Stand-in for Unity's 2D physics (UnityEngine): bodies move by their velocity under gravity each fixed
// step, with no collision response; contacts are delivered by the host through SendMessage. Raycast finds
// the nearest enabled box collider that a ray meets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        Vector2 force;

        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }

        /// <summary>
        /// The force is added straight to the velocity at the next step, as with Unity's default
        /// mass of 1, since there is no mass here to divide by.
        /// </summary>
        public void AddForce(Vector2 force) => this.force += force;

        internal void Step(float dt)
        {
            // A kinematic body stays put here; in Unity a kinematic Rigidbody2D ignores gravity
            // and forces but still moves by its velocity.
            if (isKinematic)
            {
                return;
            }
            Vector2 v = velocity + force * dt + Physics2D.gravity * gravityScale * dt;
            force = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                v.x = 0;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                v.y = 0;
            }
            velocity = v;
            transform.position += (Vector3)(v * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; }

        public ContactPoint2D(Vector2 point) { this.point = point; }
    }

    // A contact the host hands to OnCollisionEnter2D and the like.
    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; }

        public Collision2D(Collider2D collider, params ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity => new Vector2(0, -9.81f);

        internal static void Step(IEnumerable<GameObject> activeObjects, float dt)
        {
            foreach (Rigidbody2D body in activeObjects.SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
            {
                body.Step(dt);
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D nearest = new RaycastHit2D();
            foreach (BoxCollider2D box in Engine.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<BoxCollider2D>()).Where(b => b.enabled))
            {
                Vector2 center = (Vector2)box.transform.position + box.offset;
                float enter = 0f, exit = distance;
                if (Slab(origin.x, d.x, center.x - box.size.x / 2, center.x + box.size.x / 2, ref enter, ref exit)
                    && Slab(origin.y, d.y, center.y - box.size.y / 2, center.y + box.size.y / 2, ref enter, ref exit)
                    && (nearest.collider == null || enter < nearest.distance))
                {
                    nearest = new RaycastHit2D { collider = box, point = origin + d * enter, distance = enter };
                }
            }
            return nearest;
        }

        static bool Slab(float start, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-6f)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / dir, t2 = (max - start) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
