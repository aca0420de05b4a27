using UnityEngine;

public class PlacementManager : MonoBehaviour
{
    static PlacementManager _instance;
    public static PlacementManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<PlacementManager>();
            return _instance;
        }
    }

    Camera cam;
    public Camera Cam
    {
        get { return cam; }
        set
        {
            cam = value;
            OnCameraLoaded();
        }
    }

    public event System.Action CameraLoaded;
    private void OnCameraLoaded()
    {
        if (CameraLoaded != null)
            CameraLoaded();
    }

    void Awake()
    {
        cam = GetComponentInChildren<Camera>();
    }
}
