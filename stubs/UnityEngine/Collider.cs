// Stand-in for the Unity engine: UnityEngine.Collider, a shape that rays and sphere sweeps (Physics) can hit; no simulation runs.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;

        /// <summary>The nearest point of the shape (in world space) to p; p itself when inside. triangle: the mesh triangle, else -1.</summary>
        internal abstract Vector3 ClosestPointWorld(Vector3 p, out int triangle);

        /// <summary>A size for sweep steps (the shape's smallest half extent in world units).</summary>
        internal abstract float FeatureSize { get; }

        public abstract Bounds bounds { get; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return RaycastWorld(ray.origin, ray.direction, maxDistance, out hitInfo);
        }

        /// <summary>A ray that starts inside the shape does not hit it.</summary>
        internal virtual bool RaycastWorld(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (Touches(origin, 0f, out _, out _)) return false;
            return SweepWorld(origin, 0f, direction, maxDistance, out hit);
        }

        /// <summary>Sweeps a sphere of radius r along the ray and reports the first touch: steps along the ray, then halves the last step.</summary>
        internal virtual bool SweepWorld(Vector3 origin, float r, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return false;
            if (float.IsInfinity(maxDistance) || maxDistance > 1e6f) maxDistance = 1e6f;
            if (Touches(origin, r, out _, out int firstTri))
            {
                // touching at the start: distance 0, no point, the normal against the sweep (as the engine reports it)
                hit = new RaycastHit { collider = this, distance = 0f, point = Vector3.zero, normal = -dir, triangleIndex = firstTri };
                return true;
            }
            // skip to the shape's box first
            Bounds b = bounds;
            b.extents += new Vector3(r, r, r);
            if (!RayBox(origin, dir, b.min, b.max, out float enter, out float exit) || enter > maxDistance) return false;
            float step = Mathf.Max(Mathf.Min(FeatureSize, r > 0f ? r : float.MaxValue) * 0.25f, 1e-4f);
            float end = Mathf.Min(exit, maxDistance);
            float before = Mathf.Max(enter - step, 0f);
            for (float t = Mathf.Max(enter, 0f); ; t += step)
            {
                if (t > end) t = end;
                if (Touches(origin + dir * t, r, out _, out _))
                {
                    float lo = before, hi = t;
                    for (int i = 0; i < 24; i++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        if (Touches(origin + dir * mid, r, out _, out _)) hi = mid; else lo = mid;
                    }
                    Vector3 centre = origin + dir * hi;
                    Touches(centre, r, out Vector3 surface, out int tri);
                    Vector3 n = centre - surface;
                    hit = new RaycastHit
                    {
                        collider = this,
                        distance = hi,
                        point = surface,
                        normal = n.sqrMagnitude > 1e-12f ? n.normalized : -dir,
                        triangleIndex = tri
                    };
                    return true;
                }
                if (t >= end) return false;
                before = t;
            }
        }

        private bool Touches(Vector3 centre, float r, out Vector3 surface, out int tri)
        {
            surface = ClosestPointWorld(centre, out tri);
            return (surface - centre).sqrMagnitude <= Math.Max(r * r, 1e-10f);
        }

        /// <summary>Ray against an axis-aligned box: the entry and exit distances.</summary>
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter, out float exit)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                enter = Math.Max(enter, t1);
                exit = Math.Min(exit, t2);
                if (enter > exit) return false;
            }
            return exit >= 0f;
        }
    }
}
