/*
 * A button command that cycles the camera through a configured list of views, each a camera type
 * plus a relative position. counter indexes the current view: vehicle load resets it to the first
 * entry, ChangeCamera jumps to the entry matching a position, and each press advances it with
 * wrap-around. init is set by a free-camera move and by every press. A press re-applies the
 * current view instead of advancing only when init is set, the position is Free and the camera is
 * not Cabin. OnToggled receives the new camera type after ChangeCamera and after presses.
 */
using UnityEngine;

public class ToggleView : ButtonCommand
{
    [System.Serializable]
    public struct ViewType
    {
        public ParkingGame.Cameras.CameraType cameraType;
        public ParkingGame.Cameras.RelativeCameraPosition cameraPosition;

        /// <summary>
        /// Convenience constructor for building a view entry in code rather than the Inspector.
        /// </summary>
        public ViewType(ParkingGame.Cameras.CameraType cameraType, ParkingGame.Cameras.RelativeCameraPosition cameraPosition)
        {
            this.cameraType = cameraType;
            this.cameraPosition = cameraPosition;
        }
    }

    public ParkingGame.Cameras.CameraType defaultCamera;
    private bool init = false;

    public System.Collections.Generic.List<ViewType> views;
    private int counter = 0;

    public event System.Action<ParkingGame.Cameras.CameraType> OnToggled;

    protected override void Awake()
    {
        base.Awake();

        // Both singletons must already exist when Awake runs.
        ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded += OnVehicleLoaded;
        ParkingGame.Cameras.CameraFreeMove.Instance.CameraMoved += CameraFreeMove_Instance_CameraMoved;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (ParkingGame.Gameplay.GameManager.Instance != null)
            ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded -= OnVehicleLoaded;
        if (ParkingGame.Cameras.CameraFreeMove.Instance != null)
            ParkingGame.Cameras.CameraFreeMove.Instance.CameraMoved -= CameraFreeMove_Instance_CameraMoved;
    }

    private void OnVehicleLoaded()
    {
        // Loading a vehicle restarts the cycle at the first entry and clears init, so the next
        // press advances to entry 1.
        init = false;
        counter = 0;

        // An empty list leaves the camera unchanged.
        if (views.Count == 0)
            return;

        ParkingGame.Cameras.CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);

        if (views[counter].cameraType == ParkingGame.Cameras.CameraType.Outside)
        {
            // The outside position is applied only when no intro camera animation will play: there
            // is no intro instance, the intro should not show, or the level settings disable it.
            if (ParkingGame.IntroCameraAnimation.IntroCameraAnimations.Instance == null ||
                (ParkingGame.IntroCameraAnimation.IntroCameraAnimations.Instance != null &&
                !ParkingGame.IntroCameraAnimation.IntroCameraAnimations.Instance.ShouldShowIntro) ||
                (ParkingGame.Gameplay.GameManager.Instance.CurrentLevelSettings != null &&
                !ParkingGame.Gameplay.GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim))
            {
                ParkingGame.Cameras.CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);
            }

        }
    }

    private void CameraFreeMove_Instance_CameraMoved()
    {
        init = true;
    }

    /// <summary>
    /// Matches by position alone; the last matching entry wins. With no match, the current entry is
    /// applied again.
    /// </summary>
    public void ChangeCamera(ParkingGame.Cameras.CameraType cameraType, ParkingGame.Cameras.RelativeCameraPosition cameraPosition)
    {
        for (int i = 0; i < views.Count; i++)
        {
            if (views[i].cameraPosition == cameraPosition)
            {
                counter = i;
            }
        }
        // Clearing init makes the next press advance from the chosen entry.
        init = false;

        ParkingGame.Cameras.CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);

        if (views[counter].cameraType == ParkingGame.Cameras.CameraType.Outside)
        {
            if (ParkingGame.IntroCameraAnimation.IntroCameraAnimations.Instance == null ||
                (ParkingGame.IntroCameraAnimation.IntroCameraAnimations.Instance != null &&
                !ParkingGame.IntroCameraAnimation.IntroCameraAnimations.Instance.ShouldShowIntro) ||
                (ParkingGame.Gameplay.GameManager.Instance.CurrentLevelSettings != null &&
                !ParkingGame.Gameplay.GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim))
            {
                ParkingGame.Cameras.CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);
            }

        }

        if (OnToggled != null)
            OnToggled.Invoke(views[counter].cameraType);
    }

    /// <summary>
    /// With three views and counter at 2, a normal press makes it 3, which wraps to 0. After a
    /// free-camera move, with the position Free and a non-Cabin camera, the counter is left alone
    /// and the current entry is applied again.
    /// </summary>
    protected override void HandlePressed(UnityEngine.UI.Button button)
    {
        base.HandlePressed(button);

        if (views.Count == 0)
            return;

        if (!init || ParkingGame.Cameras.CameraSettingsManager.Instance.CurrentCameraPosition != ParkingGame.Cameras.RelativeCameraPosition.Free 
            || ParkingGame.Cameras.CameraSettingsManager.Instance.CurrentCamType == ParkingGame.Cameras.CameraType.Cabin)
        {
            counter++;
        }
        init = true;

        if (counter >= views.Count)
            counter = 0;

        ParkingGame.Cameras.CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);

        if (views[counter].cameraType == ParkingGame.Cameras.CameraType.Outside)
        {
            // Unlike vehicle load and ChangeCamera, a press applies the outside position without
            // checking for the intro animation.
            ParkingGame.Cameras.CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);
        }

        if (OnToggled != null)
            OnToggled.Invoke(views[counter].cameraType);
    }
}
