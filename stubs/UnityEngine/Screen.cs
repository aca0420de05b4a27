// Stand-in for Unity's UnityEngine.Screen: screen size a host may set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;

        internal static void ResetStandIn()
        {
            width = 1280;
            height = 720;
        }
    }
}
