/*
 * Tags a GameObject with an Inspector-chosen ColliderTypes value; no logic.
 */
using UnityEngine;

public class AirPlaneDestroyCollider : MonoBehaviour {

	public ColliderTypes colliderType;

	
}
