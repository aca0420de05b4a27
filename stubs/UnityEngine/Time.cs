// Stand-in for Unity's UnityEngine.Time: fixed frame time; time advances with EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return EngineLoop.DeltaTime; } }
        public static float time { get { return (float)EngineLoop.Now; } }
        public static float realtimeSinceStartup { get { return (float)EngineLoop.Now; } }
    }
}
