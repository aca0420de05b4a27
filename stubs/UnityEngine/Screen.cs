// Stand-in for Unity's UnityEngine.Screen: screen size and dpi a host may set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96f;

        internal static void ResetStandIn()
        {
            width = 1280;
            height = 720;
            dpi = 96f;
        }
    }
}
