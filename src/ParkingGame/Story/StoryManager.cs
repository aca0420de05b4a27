using UnityEngine;

namespace ParkingGame.Story
{
    public class StoryManager : MonoBehaviour
    {
        static StoryManager _instance;
        public static StoryManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<StoryManager>();
                return _instance;
            }
        }

        bool inDialog;

        public event System.Action DialogStarted;
        private void OnDialogStarted()
        {
            if (DialogStarted != null)
                DialogStarted();
        }

        public event System.Action DialogFinished;
        private void OnDialogFinished()
        {
            if (DialogFinished != null)
                DialogFinished();
        }

        public void StartDialog()
        {
            if (inDialog)
                return;
            inDialog = true;
            OnDialogStarted();
        }

        public void FinishDialog()
        {
            if (!inDialog)
                return;
            inDialog = false;
            OnDialogFinished();
        }
    }
}
