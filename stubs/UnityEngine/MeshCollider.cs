// Stand-in for the Unity engine: UnityEngine.MeshCollider, a triangle mesh that rays and sphere sweeps can hit (triangleIndex names the triangle).
using System;

namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        private Vector3[] WorldVertices()
        {
            Vector3[] v = sharedMesh.vertices;
            Matrix4x4 m = transform.localToWorldMatrix;
            for (int i = 0; i < v.Length; i++) v[i] = m.MultiplyPoint3x4(v[i]);
            return v;
        }

        internal override float FeatureSize
        {
            get
            {
                Vector3 s = bounds.extents;
                return Mathf.Max(Mathf.Min(s.x, Mathf.Min(s.y, s.z)), 0.05f);
            }
        }

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null || sharedMesh.vertexCount == 0) return new Bounds(transform.position, Vector3.zero);
                Vector3[] v = WorldVertices();
                Bounds b = new Bounds(v[0], Vector3.zero);
                foreach (Vector3 p in v) b.Encapsulate(p);
                return b;
            }
        }

        // the world triangles of the sweep in progress (a sweep asks for many points)
        private Vector3[] m_SweepVertices;
        private int[] m_SweepTriangles;
        private readonly System.Collections.Generic.List<int> m_SweepIndex = new System.Collections.Generic.List<int>();

        internal override bool SweepWorld(Vector3 origin, float r, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            if (sharedMesh == null) { hit = new RaycastHit(); return false; }
            m_SweepVertices = WorldVertices();
            // only the triangles whose box meets the swept box can be touched
            float len = float.IsInfinity(maxDistance) || maxDistance > 1e6f ? 1e6f : maxDistance;
            Vector3 end = origin + direction.normalized * len;
            Vector3 pad = new Vector3(r, r, r) + Vector3.one * 1e-4f;
            Vector3 lo = Vector3.Min(origin, end) - pad, hi = Vector3.Max(origin, end) + pad;
            int[] all = sharedMesh.triangles;
            System.Collections.Generic.List<int> near = new System.Collections.Generic.List<int>();
            for (int i = 0; i + 2 < all.Length; i += 3)
            {
                Vector3 a = m_SweepVertices[all[i]], b = m_SweepVertices[all[i + 1]], c = m_SweepVertices[all[i + 2]];
                Vector3 tlo = Vector3.Min(a, Vector3.Min(b, c)), thi = Vector3.Max(a, Vector3.Max(b, c));
                if (tlo.x <= hi.x && thi.x >= lo.x && tlo.y <= hi.y && thi.y >= lo.y && tlo.z <= hi.z && thi.z >= lo.z)
                {
                    near.Add(all[i]); near.Add(all[i + 1]); near.Add(all[i + 2]);
                    m_SweepIndex.Add(i / 3);
                }
            }
            if (near.Count == 0) { hit = new RaycastHit(); m_SweepVertices = null; m_SweepIndex.Clear(); return false; }
            m_SweepTriangles = near.ToArray();
            try
            {
                return base.SweepWorld(origin, r, direction, maxDistance, out hit);
            }
            finally
            {
                m_SweepVertices = null;
                m_SweepTriangles = null;
                m_SweepIndex.Clear();
            }
        }

        /// <summary>Nearest point of any triangle; a mesh has no inside.</summary>
        internal override Vector3 ClosestPointWorld(Vector3 p, out int triangle)
        {
            triangle = -1;
            if (sharedMesh == null) return new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3[] v = m_SweepVertices ?? WorldVertices();
            int[] t = m_SweepTriangles ?? sharedMesh.triangles;
            Vector3 best = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            float bestD = float.MaxValue;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 c = ClosestOnTriangle(p, v[t[i]], v[t[i + 1]], v[t[i + 2]]);
                float d = (c - p).sqrMagnitude;
                if (d < bestD) { bestD = d; best = c; triangle = m_SweepTriangles != null ? m_SweepIndex[i / 3] : i / 3; }
            }
            return best;
        }

        /// <summary>Exact ray test against every triangle (both faces), nearest first.</summary>
        internal override bool RaycastWorld(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (sharedMesh == null) return false;
            Vector3 d = direction.normalized;
            Vector3[] v = WorldVertices();
            int[] t = sharedMesh.triangles;
            float bestT = maxDistance;
            int bestTri = -1;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                if (RayTriangle(origin, d, v[t[i]], v[t[i + 1]], v[t[i + 2]], out float dist) && dist <= bestT)
                {
                    bestT = dist;
                    bestTri = i / 3;
                }
            }
            if (bestTri < 0) return false;
            Vector3 a = v[t[bestTri * 3]], b = v[t[bestTri * 3 + 1]], c = v[t[bestTri * 3 + 2]];
            Vector3 n = Vector3.Cross(b - a, c - a).normalized;
            if (Vector3.Dot(n, d) > 0f) n = -n;
            hit = new RaycastHit { collider = this, point = origin + d * bestT, normal = n, distance = bestT, triangleIndex = bestTri };
            return true;
        }

        private static bool RayTriangle(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0f;
            Vector3 e1 = b - a, e2 = c - a;
            Vector3 p = Vector3.Cross(d, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-10f) return false;
            float inv = 1f / det;
            Vector3 s = o - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(d, q) * inv;
            if (w < 0f || u + w > 1f) return false;
            t = Vector3.Dot(e2, q) * inv;
            return t >= 0f;
        }

        /// <summary>The point of triangle abc nearest to p (by the triangle's regions).</summary>
        internal static Vector3 ClosestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0f && d2 <= 0f) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0f && d4 <= d3) return b;
            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0f && d1 >= 0f && d3 <= 0f) return a + ab * (d1 / (d1 - d3));
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0f && d5 <= d6) return c;
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0f && d2 >= 0f && d6 <= 0f) return a + ac * (d2 / (d2 - d6));
            float va = d3 * d6 - d5 * d4;
            if (va <= 0f && (d4 - d3) >= 0f && (d5 - d6) >= 0f) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
            float denom = 1f / (va + vb + vc);
            return a + ab * (vb * denom) + ac * (vc * denom);
        }
    }
}
