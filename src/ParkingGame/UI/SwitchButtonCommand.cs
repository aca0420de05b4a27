using UnityEngine;
using UnityEngine.UI;
using ParkingGame.Cameras;

namespace ParkingGame.UI
{
    public class SwitchButtonCommand : ButtonCommand
    {
        protected override void HandlePressed(Button button)
        {
            base.HandlePressed(button);
            CameraPositionCommand view = this as CameraPositionCommand;
            ToggleView toggleView = FindObjectOfType<ToggleView>();
            if (view != null && toggleView != null)
                toggleView.ChangeCamera(view.cameraType, view.cameraPosition);
        }
    }
}
