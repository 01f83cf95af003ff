// Stand-in for Unity's Ray, RaycastHit, Collider, BoxCollider and Physics.Raycast (engine not available here): ray tests against the scene's active colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin, m_direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 origin { get { return m_origin; } }

        public Vector3 direction { get { return m_direction; } }
    }

    public struct RaycastHit
    {
        internal Collider m_collider;

        public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // Distance along the (normalized) ray to the first entry point, or -1; a ray starting inside misses.
        internal virtual float Hit(Ray ray)
        {
            return -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override float Hit(Ray ray)
        {
            Transform t = transform;
            // Local ray with the same parameter as the world ray (scale included).
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            o -= center;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = Mathf.Abs(size[i]) * 0.5f;
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (Mathf.Abs(o[i]) > h)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return -1f;
                }
            }
            return tMin >= 0f ? tMin : -1f;
        }
    }

    public static class Physics
    {
        // Layer 2 (Ignore Raycast) is left out, as in Unity.
        const int DefaultRaycastLayers = ~(1 << 2);

        // The nearest enabled collider on an active scene object.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            bool found = false;
            List<Collider> cols = new List<Collider>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy || (DefaultRaycastLayers & (1 << go.layer)) == 0)
                {
                    continue;
                }
                go.GetComponents<Collider>(cols);
                foreach (Collider c in cols)
                {
                    float d = c.enabled ? c.Hit(ray) : -1f;
                    if (d >= 0f && d <= best)
                    {
                        best = d;
                        found = true;
                        hitInfo.m_collider = c;
                    }
                }
            }
            return found;
        }
    }
}
