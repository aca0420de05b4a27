using ParkingGame.UI;

namespace ParkingGame.Cameras
{
    public class CameraPositionCommand : SwitchButtonCommand
    {
        public CameraType cameraType;
        public RelativeCameraPosition cameraPosition;
    }
}
