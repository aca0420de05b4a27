using ParkingGame.Gameplay;
using Settings;
using UnityEngine;

namespace ParkingGame.IntroCameraAnimation
{
    public class IntroCameraAnimations : MonoBehaviour
    {
        static IntroCameraAnimations _instance;
        public static IntroCameraAnimations Instance { get { if (_instance == null) _instance = FindObjectOfType<IntroCameraAnimations>(); return _instance; } }

        public bool ShouldShowIntro { get; private set; }

        void Awake()
        {
            ShouldShowIntro = GameSettings.Instance.levelSettings.EnableIntroCameraAnim;
            GameManager.Instance.GameStarted += HandleGameStarted;
        }

        void OnDestroy()
        {
            if (GameManager.Instance != null)
                GameManager.Instance.GameStarted -= HandleGameStarted;
        }

        void HandleGameStarted()
        {
            ShouldShowIntro = false;
        }
    }
}
