/*
 * Shows the current garage vehicle's name on a label, using a fixed alias table for known vehicle
 * types and the enum name otherwise. It sets the first text in Start and follows the garage
 * config's CurrentGarageVehicleTypeChanged after that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garage;
using Settings;

public class SetGarageVehicleName : MonoBehaviour
{
    public Label label;

    /// <summary>
    /// Static and shared by all instances; any type not listed shows its enum name.
    /// </summary>
    private static Dictionary<VehicleType, string> aliases = new Dictionary<VehicleType, string>()
    {
        {VehicleType.CAT660, "CRANE TRUCK"},
        {VehicleType.Concept4x4, "CONCEPT OFF-ROAD"},
        {VehicleType.DeliveryTruck, "DELIVERY VAN"},
        {VehicleType.Fire_truck, "FIRE RESCUE"},
        {VehicleType.FordGT2005, "POLICE SUPERCAR"},
        {VehicleType.Garbage_v3, "GARBAGE TRUCK"},
        {VehicleType.RenaultConcept, "FREIGHT TRUCK"},
        {VehicleType.StreetSweeper1, "ROAD SWEEPER"},
        {VehicleType.StreetSweeper2, "ADV. ROAD SWEEPER"},
        {VehicleType.PoliceHummer, "4x4 POLICE CAR"},
    };

    private void Awake()
    {
        // Falls back to a Label on the same object before Start first uses it.
        if (label == null)
        {
            label = GetComponent<Label>();
        }
    }

    void Start()
    {
        GarageConfigDataManager.Instance.Config.CurrentGarageVehicleTypeChanged += HandleCurrentGarageVehicleTypeChanged;
        // IsDefined with the name string accepts only a named VehicleType member; an unnamed value
        // makes ToString return digits, so the level's vehicle type is shown instead.
        if (Enum.IsDefined(typeof(VehicleType), GarageConfigDataManager.Instance.Config.CurrentVehicleType.ToString()))
        {
            HandleCurrentGarageVehicleTypeChanged(GarageConfigDataManager.Instance.Config.CurrentVehicleType);
        }
        else
        {
            HandleCurrentGarageVehicleTypeChanged(GameSettings.Instance.levelSettings.VehicleType);
        }
    }

    private void HandleCurrentGarageVehicleTypeChanged(VehicleType vehicleType)
    {
        string alias;
        if (aliases.TryGetValue(vehicleType, out alias))
        {
            label.Text = alias;
        }
        else
        {
            label.Text = vehicleType.ToString();
        }
    }
    
    private void OnDestroy()
    {
        GarageConfigDataManager.Instance.Config.CurrentGarageVehicleTypeChanged -= HandleCurrentGarageVehicleTypeChanged;
    }
}
