/*
 * When its switch button is pressed, asks the scene's ToggleView to switch to the configured
 * camera type and position, and does nothing if none exists.
 */
using ParkingGame.UI;
using UnityEngine.UI;

namespace ParkingGame.Cameras
{
    public class CameraPositionCommand : SwitchButtonCommand
    {
        public CameraType cameraType;
        public RelativeCameraPosition cameraPosition;

        protected override void HandlePressed(Button button)
        {
            ToggleView toggleView = FindObjectOfType<ToggleView>();
            if (toggleView != null)
                toggleView.ChangeCamera(cameraType, cameraPosition);
        }
    }
}
