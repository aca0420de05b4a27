// Stand-in for Unity's UnityEngine.Collider and BoxCollider: shape values; triggers are sent by the host.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}
