// Stand-in for the Unity engine's 2D physics: bodies move by their velocity, boxes that begin to
// overlap get OnTriggerEnter2D on both sides, and rays hit boxes on the mask's layers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 Min => (Vector2)transform.position - new Vector2(size.x / 2, size.y / 2);
        internal Vector2 Max => new Vector2(Min.x + size.x, Min.y + size.y);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>
    /// Only transform is filled; Unity's RaycastHit2D also carries point, normal, distance and
    /// collider.
    /// </summary>
    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static BoxCollider2D[] world = new BoxCollider2D[0];

        // Queries see the colliders of the last step that are still there and enabled.
        internal static IEnumerable<BoxCollider2D> Colliders() => world.Where(c => c && c.enabled && c.gameObject.activeInHierarchy);

        /// <summary>
        /// Bodies move only by their velocity here, with no gravity and no push apart, unlike
        /// Unity, where a Rigidbody2D falls by its gravity scale and solid colliders separate.
        /// </summary>
        internal static void Simulate()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;

            world = Object.FindObjectsOfType<BoxCollider2D>();
            // Sweep along x: only boxes whose x ranges meet are compared.
            var boxes = Colliders().Select(c => (c, min: c.Min, max: c.Max, body: c.GetComponent<Rigidbody2D>() != null))
                .OrderBy(b => b.min.x).ToList();
            var now = new HashSet<(int, int)>();
            var entered = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= boxes[i].max.x; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (!(a.body || b.body) || a.c.gameObject == b.c.gameObject || a.min.y > b.max.y || b.min.y > a.max.y) continue;
                    var key = (Math.Min(a.c.id, b.c.id), Math.Max(a.c.id, b.c.id));
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a.c, b.c));
                }
            touching = now;
            // Every newly overlapping pair gets OnTriggerEnter2D whether or not either collider is
            // a trigger, while Unity sends OnCollisionEnter2D for two solid colliders.
            foreach (var (a, b) in entered)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                SceneManager.Send(script, "OnTriggerEnter2D", other);
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var hits = new List<(float t, Transform transform)>();
            foreach (var box in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // Slab test of the segment against the box.
                Vector2 min = box.Min, max = box.Max;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, min.x, max.x, ref near, ref far) && Slab(origin.y, direction.y, min.y, max.y, ref near, ref far))
                    hits.Add((near, box.transform));
            }
            int count = Math.Min(hits.Count, results.Length);
            var nearest = hits.OrderBy(h => h.t).ToList();
            for (int i = 0; i < count; i++) results[i] = new RaycastHit2D { transform = nearest[i].transform };
            return count;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
