// Stand-in for the vehicle physics asset's CarCameras: keeps the orbit camera's yaw, pitch and distance.
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	public float yawAngle;
	public float pitchAngle;
	public float distance;
}
