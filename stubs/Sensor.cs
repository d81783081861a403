// Stand-in for the asset-store package SensorToolkit: a sensor that finds, on a pulse, the active
// objects with an enabled collider within its range on its layers, outside its own root.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SensorToolkit
{
    public class Sensor : MonoBehaviour
    {
        public float range = 10f;
        public LayerMask layers;
        readonly List<GameObject> detected = new List<GameObject>();

        public void Pulse()
        {
            detected.Clear();
            foreach (var c in Physics2D.Colliders())
            {
                var g = c.gameObject;
                if (g.transform.root != transform.root && (layers & (1 << g.layer)) != 0 && !detected.Contains(g)
                    && Vector2.Distance(g.transform.position, transform.position) <= range)
                    detected.Add(g);
            }
        }

        public GameObject GetNearest() => Nearest(detected);
        public GameObject GetNearestByTag(string tag) => Nearest(detected.Where(g => g.tag == tag));

        GameObject Nearest(IEnumerable<GameObject> found) => found.Where(g => g != null)
            .OrderBy(g => Vector2.Distance(g.transform.position, transform.position)).FirstOrDefault();
    }
}
