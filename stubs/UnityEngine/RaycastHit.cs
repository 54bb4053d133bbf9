// Stand-in for the Unity engine: UnityEngine.RaycastHit, where a ray or sphere sweep met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>The hit triangle of a MeshCollider, else -1.</summary>
        public int triangleIndex { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
