/*
 * On Awake, activates its object when the level's vehicle type is listed, with the result inverted
 * when disableForSelected is set.
 */
using UnityEngine;
using Settings;
public class EnableObjectForVehicle : MonoBehaviour {
	public VehicleType[] vehicles;
	public bool disableForSelected;

	private void Awake(){
		gameObject.SetActive(CheckVehicle());
	}

	private bool CheckVehicle()
	{
		foreach(VehicleType type in vehicles){
			if(GameSettings.Instance.levelSettings.VehicleType == type)
				return !disableForSelected;
		}
		return disableForSelected;
	}
}
