using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Scoring
{
    public class ComfortPoints : MonoBehaviour
    {
        static ComfortPoints _instance;
        public static ComfortPoints Instance { get { if (_instance == null) _instance = FindObjectOfType<ComfortPoints>(); return _instance; } }

        public int maxPoints = 100;
        public float harshAcceleration = 8f;
        public int currentPoints;

        Vector3 lastVelocity;

        void Awake()
        {
            currentPoints = maxPoints;
            GameManager.Instance.GameStarted += HandleGameStarted;
        }

        void OnDestroy()
        {
            if (GameManager.Instance != null)
                GameManager.Instance.GameStarted -= HandleGameStarted;
        }

        void HandleGameStarted()
        {
            currentPoints = maxPoints;
            lastVelocity = Vector3.zero;
        }

        void Update()
        {
            GameManager gm = GameManager.Instance;
            if (gm.GameState != GameState.Playing || gm.IsPaused || gm.Vehicle == null || gm.Vehicle.Rigidbody == null)
                return;
            Vector3 velocity = gm.Vehicle.Rigidbody.velocity;
            if ((velocity - lastVelocity).magnitude / Time.deltaTime > harshAcceleration && currentPoints > 0)
                currentPoints--;
            lastVelocity = velocity;
        }
    }
}
