// Stand-in for the vehicle physics asset's Axles: the car's wheels (each wheel's child 0 is its model).
using UnityEngine;

public class Axles : MonoBehaviour
{
	public Wheel[] allWheels = new Wheel[0];

	public int NumberOfAllWheels()
	{
		return allWheels.Length;
	}
}
