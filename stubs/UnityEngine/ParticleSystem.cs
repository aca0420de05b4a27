// Stand-in for Unity's UnityEngine.ParticleSystem: play state and the start values; no particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct CollisionModule
        {
            readonly ParticleSystem system;

            internal CollisionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public void SetPlane(int index, Transform transform)
            {
                system.planes[index] = transform;
            }

            public Transform GetPlane(int index)
            {
                return system.planes[index];
            }
        }

        readonly Transform[] planes = new Transform[6];

        public bool isPlaying { get; private set; }
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public CollisionModule collision { get { return new CollisionModule(this); } }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
