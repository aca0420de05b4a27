using UnityEngine;

public class GUIMember : MonoBehaviour
{
    public Vector3 offsetFromCamera;

    public void Initialize()
    {
        Camera cam = PlacementManager.Instance.Cam;
        if (cam == null)
            return;
        Vector3 position = cam.transform.position + offsetFromCamera;
        position.z = transform.position.z;
        transform.position = position;
    }
}
