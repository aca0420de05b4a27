using UnityEngine;

namespace Performance
{
    public enum DevicePerformanceClass
    {
        Slow,
        Medium,
        Medium_Fast,
        Fast
    }

    public class DevicePerformance
    {
        private static DevicePerformance _instance;

        public static DevicePerformance Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DevicePerformance();
                return _instance;
            }
        }

        public bool ClassSlowerEqual(DevicePerformanceClass performanceClass)
        {
            return DeviceClass() <= performanceClass;
        }

        private DevicePerformanceClass DeviceClass()
        {
            int cores = SystemInfo.processorCount;
            int memory = SystemInfo.systemMemorySize;
            if (cores < 2 || memory < 1024)
                return DevicePerformanceClass.Slow;
            if (cores < 4 || memory < 2048)
                return DevicePerformanceClass.Medium;
            if (cores < 8 || memory < 4096)
                return DevicePerformanceClass.Medium_Fast;
            return DevicePerformanceClass.Fast;
        }
    }
}
