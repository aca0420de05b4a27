// Stand-in for Unity's UnityEngine.Physics: overlap queries on collider positions; no simulation.
namespace UnityEngine
{
    public static class Physics
    {
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask)
        {
            int count = 0;
            Quaternion inverse = Quaternion.Inverse(orientation);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (count >= results.Length)
                    break;
                if (!c.enabled || !c.gameObject.activeInHierarchy || (mask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector3 local = inverse * (c.transform.position - center);
                if (Mathf.Abs(local.x) <= halfExtents.x && Mathf.Abs(local.y) <= halfExtents.y && Mathf.Abs(local.z) <= halfExtents.z)
                    results[count++] = c;
            }
            return count;
        }
    }
}
