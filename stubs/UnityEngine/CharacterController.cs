// Stand-in for the Unity engine: UnityEngine.CharacterController, an upright capsule (centre, height, radius) rays can hit; it does not move itself.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float height = 2f;
        public float radius = 0.5f;

        private void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            float half = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f - r, 0f);
            Vector3 c = transform.TransformPoint(center);
            // The capsule's axis turns with the object in this stub, unlike Unity, where a
            // CharacterController's capsule stays upright along the world y axis whatever the
            // rotation.
            Vector3 up = transform.up;
            a = c - up * half;
            b = c + up * half;
        }

        internal override float FeatureSize { get { Segment(out _, out _, out float r); return Mathf.Max(r, 1e-3f); } }

        internal override Vector3 ClosestPointWorld(Vector3 p, out int triangle)
        {
            triangle = -1;
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            Vector3 core = a + ab * t;
            Vector3 d = p - core;
            if (d.magnitude <= r) return p;
            return core + d.normalized * r;
        }

        public override Bounds bounds
        {
            get
            {
                Segment(out Vector3 a, out Vector3 b, out float r);
                Bounds bb = new Bounds(a, Vector3.one * (2f * r));
                bb.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
                return bb;
            }
        }
    }
}
