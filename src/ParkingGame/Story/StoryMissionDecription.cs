using UnityEngine;

namespace ParkingGame.Story
{
    public class StoryMissionDecription : MonoBehaviour
    {
        static StoryMissionDecription _instance;
        public static StoryMissionDecription Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<StoryMissionDecription>();
                return _instance;
            }
        }

        public event System.Action MissionDescriptionClosed;
        private void OnMissionDescriptionClosed()
        {
            if (MissionDescriptionClosed != null)
                MissionDescriptionClosed();
        }

        public void Close()
        {
            gameObject.SetActive(false);
            OnMissionDescriptionClosed();
        }
    }
}
