using UnityEngine;

namespace ParkingGame.Cameras
{
    public class CameraFreeMove : MonoBehaviour
    {
        static CameraFreeMove _instance;
        public static CameraFreeMove Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<CameraFreeMove>();
                return _instance;
            }
        }

        public event System.Action CameraMoved;
        private void OnCameraMoved()
        {
            if (CameraMoved != null)
                CameraMoved();
        }

        public void Move(float yaw, float pitch)
        {
            CameraSettingsManager manager = CameraSettingsManager.Instance;
            manager.SetCameraPosition(RelativeCameraPosition.Free);
            if (manager.CarCamera != null)
            {
                manager.CarCamera.yawAngle += yaw;
                manager.CarCamera.pitchAngle += pitch;
            }
            OnCameraMoved();
        }
    }
}
