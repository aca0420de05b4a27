using UnityEngine;

namespace ParkingGame.Gameplay
{
    public class EndGameAnimation : MonoBehaviour
    {
        public float duration = 3f;

        float timeLeft;
        bool playing;

        public event System.Action AnimationFinished;
        public event System.Action AnimationCanceled;

        public void Play()
        {
            timeLeft = duration;
            playing = true;
        }

        public void Cancel()
        {
            if (!playing)
                return;
            playing = false;
            if (AnimationCanceled != null)
                AnimationCanceled();
        }

        void Update()
        {
            if (!playing)
                return;
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                playing = false;
                if (AnimationFinished != null)
                    AnimationFinished();
            }
        }
    }
}
