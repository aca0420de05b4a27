using UnityEngine;

namespace ParkingGame
{
    public static class Util
    {
        public static Bounds CalculateObjectBounds(GameObject obj)
        {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
                return new Bounds(obj.transform.position, Vector3.zero);
            Bounds bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
                bounds.Encapsulate(renderers[i].bounds);
            return bounds;
        }

        public static bool IsScreenHD()
        {
            return System.Math.Min(Screen.width, Screen.height) >= 720;
        }

        public static bool IsLoMemory(int mb)
        {
            return SystemInfo.systemMemorySize <= mb;
        }
    }
}
