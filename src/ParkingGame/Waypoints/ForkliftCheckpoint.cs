using ParkingGame.Gameplay;
using PortCustoms;

namespace ParkingGame.Waypoints
{
    public class ForkliftCheckpoint : Checkpoint
    {
        public ForkliftController forklift;
        public Label label;
        public string parkText = "PARK UNDER THE FORKLIFT";
        public string loadingText = "LOADING...";
        public bool isActive;
        public bool playedAnimation;

        protected override void Start()
        {
            base.Start();
            if (forklift == null)
                forklift = FindObjectOfType<ForkliftController>();
            SetProperText();
        }

        protected override void OnParked()
        {
            if (isActive || playedAnimation)
                return;
            isActive = true;
            TriggerAnimation();
            SetProperText();
        }

        protected override void Update()
        {
            base.Update();
            if (isActive && !forklift.isAnimating && GameManager.Instance.GameState == GameState.Playing)
            {
                isActive = false;
                Visit();
                SetProperText();
            }
        }

        public void TriggerAnimation()
        {
            playedAnimation = true;
            forklift.SetValues(true, true);
        }

        public void SetProperText()
        {
            if (label != null)
                label.Text = isActive ? loadingText : IsVisited ? string.Empty : parkText;
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            isActive = false;
            playedAnimation = false;
            if (forklift != null)
                forklift.SetValues(false, false);
            SetProperText();
        }
    }
}
