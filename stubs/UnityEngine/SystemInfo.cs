// Stand-in for Unity's UnityEngine.SystemInfo: device values a host may set.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; }
        public static int processorCount { get; set; }
        public static string deviceModel { get; set; }
        public static string deviceUniqueIdentifier { get; set; }

        static SystemInfo()
        {
            ResetStandIn();
        }

        internal static void ResetStandIn()
        {
            systemMemorySize = 4096;
            processorCount = 4;
            deviceModel = "PC";
            deviceUniqueIdentifier = "00000000-0000-0000-0000-000000000000";
        }
    }
}
