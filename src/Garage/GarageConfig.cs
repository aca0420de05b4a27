using UnityEngine;

namespace Garage
{
    public class GarageConfig
    {
        const string VehicleKey = "CurrentVehicleType";

        public event System.Action<VehicleType> CurrentGarageVehicleTypeChanged;

        public VehicleType CurrentVehicleType
        {
            get { return (VehicleType)PlayerPrefs.GetInt(VehicleKey, -1); }
            set
            {
                if (value == CurrentVehicleType)
                    return;
                PlayerPrefs.SetInt(VehicleKey, (int)value);
                if (CurrentGarageVehicleTypeChanged != null)
                    CurrentGarageVehicleTypeChanged(value);
            }
        }
    }
}
