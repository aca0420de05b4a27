using UnityEngine;
using Settings;
public class EnableObjectForVehicle : MonoBehaviour {
	public VehicleType[] vehicles;
	public bool disableForSelected;

	private void Awake(){
		bool a = CheckVehicle();
		gameObject.SetActive(a);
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
