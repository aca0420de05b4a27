// Stand-in for the vehicle physics asset's Drivetrain: keeps the engaged gear.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public int gear;
}
