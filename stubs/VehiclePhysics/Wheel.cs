// Stand-in for the vehicle physics asset's Wheel: a wheel of a car; its child 0 is the wheel's model.
using UnityEngine;

public class Wheel : MonoBehaviour
{
}
