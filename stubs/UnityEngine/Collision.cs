// Stand-in for Unity's UnityEngine.Collision and ContactPoint: built by the host that sends OnCollisionEnter.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
        }

        public Vector3 point { get; }
    }

    public class Collision
    {
        readonly Collider collider;

        public Collision(Collider other, params ContactPoint[] contacts)
        {
            collider = other;
            this.contacts = contacts;
        }

        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody rigidbody { get { return collider.GetComponentInParent<Rigidbody>(); } }
        public ContactPoint[] contacts { get; }
    }
}
