// Stand-in for the Unity engine: UnityEngine.BoxCollider, a box (centre and size in the object's space) that rays can hit.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override float FeatureSize
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return Mathf.Max(Mathf.Min(Math.Abs(s.x), Mathf.Min(Math.Abs(s.y), Math.Abs(s.z))), 1e-3f);
            }
        }

        internal override Vector3 ClosestPointWorld(Vector3 p, out int triangle)
        {
            triangle = -1;
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 local = m.inverse.MultiplyPoint3x4(p);
            Vector3 h = size * 0.5f;
            Vector3 c = new Vector3(
                Mathf.Clamp(local.x, center.x - Math.Abs(h.x), center.x + Math.Abs(h.x)),
                Mathf.Clamp(local.y, center.y - Math.Abs(h.y), center.y + Math.Abs(h.y)),
                Mathf.Clamp(local.z, center.z - Math.Abs(h.z), center.z + Math.Abs(h.z)));
            return c == local ? p : m.MultiplyPoint3x4(c);
        }

        /// <summary>
        /// The world box of all eight corners is worked out here whether or not the collider is
        /// enabled, unlike Unity, which gives an empty box for a disabled collider or an inactive
        /// object.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 h = size * 0.5f;
                Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }

        /// <summary>Exact ray test in the box's own space.</summary>
        internal override bool RaycastWorld(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Matrix4x4 m = transform.localToWorldMatrix;
            Matrix4x4 inv = m.inverse;
            Vector3 o = inv.MultiplyPoint3x4(origin);
            Vector3 d = inv.MultiplyVector(direction.normalized);
            Vector3 h = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            if (!RayBox(o, d, center - h, center + h, out float enter, out float exit)) return false;
            if (enter < 0f) return false; // starts inside: rays do not hit from within
            Vector3 localPoint = o + d * enter;
            Vector3 world = m.MultiplyPoint3x4(localPoint);
            float dist = (world - origin).magnitude;
            if (dist > maxDistance) return false;
            // the face it came through
            Vector3 rel = localPoint - center;
            int axis = 0;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float f = h[i] > 0f ? Math.Abs(rel[i]) / h[i] : 0f;
                if (f > best) { best = f; axis = i; }
            }
            Vector3 ln = Vector3.zero;
            ln[axis] = rel[axis] >= 0f ? 1f : -1f;
            Vector3 wn = inv.transpose.MultiplyVector(ln).normalized;
            hit = new RaycastHit { collider = this, point = world, normal = wn, distance = dist, triangleIndex = -1 };
            return true;
        }
    }
}
