using UnityEngine;

public class FlyScript : MonoBehaviour
{
    public static float speedAirPlane;

    private Vector3 lastPosition;

    private void Start()
    {
        lastPosition = transform.position;
    }

    private void Update()
    {
        speedAirPlane = (transform.position - lastPosition).magnitude / Time.deltaTime;
        lastPosition = transform.position;
    }
}
