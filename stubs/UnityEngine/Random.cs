// Stand-in for Unity's UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
    }
}
