using UnityEngine;

namespace ParkingGame.Cameras
{
    public enum CameraType
    {
        Outside,
        Cabin
    }

    public enum RelativeCameraPosition
    {
        Back,
        Free
    }

    public class CameraSettingsManager : MonoBehaviour
    {
        static CameraSettingsManager _instance;
        public static CameraSettingsManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<CameraSettingsManager>();
                return _instance;
            }
        }

        CarCameras carCamera;
        float backDistance, backPitch;

        public CameraType CurrentCamType { get; private set; }
        public RelativeCameraPosition CurrentCameraPosition { get; private set; }

        public CarCameras CarCamera
        {
            get
            {
                if (carCamera == null)
                {
                    carCamera = FindObjectOfType<CarCameras>();
                    if (carCamera != null)
                    {
                        backDistance = carCamera.distance;
                        backPitch = carCamera.pitchAngle;
                    }
                }
                return carCamera;
            }
        }

        public void ChangeCameraType(CameraType type)
        {
            CurrentCamType = type;
            if (CarCamera != null)
                CarCamera.enabled = type == CameraType.Outside;
        }

        public void SetCameraPosition(RelativeCameraPosition position)
        {
            CurrentCameraPosition = position;
            if (position == RelativeCameraPosition.Back && CarCamera != null)
            {
                CarCamera.yawAngle = 0;
                CarCamera.distance = backDistance;
                CarCamera.pitchAngle = backPitch;
            }
        }

        public void SetOutsideCameraPosition(RelativeCameraPosition position)
        {
            ChangeCameraType(CameraType.Outside);
            SetCameraPosition(position);
        }
    }
}
