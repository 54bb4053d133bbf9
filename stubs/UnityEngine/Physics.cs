// Stand-in for the Unity engine: UnityEngine.Physics, rays and sphere sweeps against the colliders that exist in the object tree (no simulation).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in EngineLoop.AllSceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                // Trigger colliders are always left out of every query here. In Unity, queries hit
                // triggers by default unless Physics.queriesHitTriggers is turned off.
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled && !c.isTrigger) yield return c;
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest collider the ray meets within maxDistance on the masked layers.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Colliders(layerMask))
            {
                if (c.RaycastWorld(origin, direction, best, out RaycastHit h) && h.distance <= best)
                {
                    best = h.distance;
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>Every collider a sphere of the radius touches moving along the ray, one hit each.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
                if (c.SweepWorld(origin, radius, direction, maxDistance, out RaycastHit h)) hits.Add(h);
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
                if (c.RaycastWorld(origin, direction, maxDistance, out RaycastHit h)) hits.Add(h);
            return hits.ToArray();
        }
    }
}
