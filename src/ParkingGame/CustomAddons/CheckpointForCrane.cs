/*
 * Runs a crane sequence once the car is parked in this checkpoint's zone while the recorder is
 * recording. Two coroutines run side by side: one raises the scene's crane, freezes the vehicle,
 * waits five seconds and lowers it; the other blends the car camera's yaw, pitch and distance
 * toward a placed camera transform. The light flag also marks the sequence as done, because
 * LateUpdate only starts it while the light is off. Rewinding stops both coroutines, returning to
 * recording turns the light off again, and visiting this waypoint restores the steering buttons
 * and the back camera.
 */
using UnityEngine;
using System.Collections;
namespace ParkingGame.CustomAddons
{
    public class CheckpointForCrane : ParkingGame.Waypoints.Checkpoint
    {
        [SerializeField]
        private Transform cameraTrans;
        [SerializeField]
        private float camAnimSpeed = 1;
        [SerializeField]
        private GameObject lightGO;
        /// <summary>
        /// Starts true. Writing this field directly skips the SetActive call in EnableLight, so the
        /// light object and the flag can differ.
        /// </summary>
        public bool _enableLight = true;
        [SerializeField]
        private bool invertCameraRotation;



        public bool EnableLight
        {
            get
            {
                return _enableLight;
            }

            set
            {
                // Only a real change touches the light object, so repeated equal assignments do
                // nothing. Since the field starts true, the false set in Start is what first hides
                // the light.
                if (value != _enableLight)
                {
                    Debug.Log("light: " + value);
                    lightGO.SetActive(value);
                    _enableLight = value;
                }
            }
        }

        /// <summary>
        /// Car camera whose yaw, pitch and distance RunCameraAnim overwrites. It is cached in Start
        /// and fetched again in the coroutine if missing.
        /// </summary>
        CarCameras cam;
        /// <summary>
        /// Guard that stops LateUpdate from restarting the sequence every frame. StopAll,
        /// ResetObjectState and a visit to this waypoint clear it.
        /// </summary>
        public bool isCraneAnimate = false;
        public bool cameraAnim = false;


        /// <summary>
        /// Coroutines are stopped before the base teardown. Each handler is removed only when its
        /// singleton still exists.
        /// </summary>
        protected override void OnDestroy()
        {
            StopAll();
            base.OnDestroy();

            if (ParkingGame.Waypoints.WaypointManager.Instance != null)
            {
                ParkingGame.Waypoints.WaypointManager.Instance.WaypointVisited -= Instance_WaypointVisited;
            }

            if (GameStateRecorder.Instance != null)
                GameStateRecorder.Instance.StateChanged -= Instance_StateChanged;
        }

        protected override void Start()
        {
            base.Start();

            EnableLight = false;
            ParkingGame.Waypoints.WaypointManager.Instance.WaypointVisited += Instance_WaypointVisited;
            cam = Cameras.CameraSettingsManager.Instance.CarCamera;
            GameStateRecorder.Instance.StateChanged += Instance_StateChanged;
        }

        private void StopAll()
        {
            // Coroutines are started and stopped by name string, so these names must match the
            // method names exactly.
            StopCoroutine("CraneAnim");
            StopCoroutine("RunCameraAnim");
            isCraneAnimate = false;
            cameraAnim = false;
        }

        /// <summary>
        /// Rewinding cancels a running sequence and clears both flags. Returning to Recording in a
        /// started game turns the light off, which makes the LateUpdate condition true again.
        /// </summary>
        private void Instance_StateChanged(GameStateRecorder.RecorderState obj)
        {
            if (obj == GameStateRecorder.RecorderState.Rewinding)
            {
                StopAll();
            }
            else if (obj == GameStateRecorder.RecorderState.Recording)
            {
                if (Gameplay.GameManager.Instance.IsGameStarted && enabled)
                    EnableLight = false;
            }
        }

        void LateUpdate()
        {
            // Fires once per parking: isCraneAnimate blocks repeats, and a lit light means the
            // crane already finished. The recording check keeps playback and rewind from starting
            // it.
            if (IsParkedInZone && !isCraneAnimate && !EnableLight &&
                GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
            {
                isCraneAnimate = true;
                PlayCraneAnimation();
            }
        }

        /// <summary>
        /// arg2 is not read. When every waypoint is visited, the end-game animation plays instead.
        /// Otherwise, only a visit to this checkpoint's own index unblocks the steering buttons,
        /// restores the back camera and clears the guard.
        /// </summary>
        private void Instance_WaypointVisited(ParkingGame.Waypoints.Waypoint arg1, bool arg2)
        {
            if (ParkingGame.Waypoints.WaypointManager.Instance.VisitedAll)
            {
                Gameplay.GameManager.Instance.PlayEndGameAnimation();
            }
            else if (arg1.Index == this.Index)
            {
                BlockSteeringButtons = false;

                ParkingGame.Cameras.CameraSettingsManager.Instance.SetCameraPosition(Cameras.RelativeCameraPosition.Back);

                isCraneAnimate = false;
            }

        }

        /// <summary>
        /// Reads back the "_2" keys written by ElementParametersSaving. Each key must exist and
        /// hold a boxed value of the cast type, or the lookup or the cast throws.
        /// </summary>
        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();
            if (elementParameters != null)
            {
                cameraTrans.localPosition = new Vector3(
                    (float)elementParameters["cameraTrans_2_PositionX"],
                    (float)elementParameters["cameraTrans_2_PositionY"],
                    (float)elementParameters["cameraTrans_2_PositionZ"]);
                cameraTrans.localEulerAngles = new Vector3(
                    (float)elementParameters["cameraTrans_2_RotationX"],
                    (float)elementParameters["cameraTrans_2_RotationY"],
                    (float)elementParameters["cameraTrans_2_RotationZ"]);

                invertCameraRotation = (bool)elementParameters["invertCameraRotation"];
            }
        }

        /// <summary>
        /// Creates the dictionary if the base left it null, then stores the camera transform's
        /// local position, Euler angles and the inversion flag.
        /// </summary>
        protected override void ElementParametersSaving()
        {
            base.ElementParametersSaving();

            if (elementParameters == null)
            {
                elementParameters = new System.Collections.Generic.Dictionary<object, object>();
            }

            elementParameters["cameraTrans_2_PositionX"] = cameraTrans.localPosition.x;
            elementParameters["cameraTrans_2_PositionY"] = cameraTrans.localPosition.y;
            elementParameters["cameraTrans_2_PositionZ"] = cameraTrans.localPosition.z;
            elementParameters["cameraTrans_2_RotationX"] = cameraTrans.localEulerAngles.x;
            elementParameters["cameraTrans_2_RotationY"] = cameraTrans.localEulerAngles.y;
            elementParameters["cameraTrans_2_RotationZ"] = cameraTrans.localEulerAngles.z;
            elementParameters["invertCameraRotation"] = invertCameraRotation;

        }

        /// <summary>
        /// Returns the checkpoint to its unplayed state: guard cleared, steering buttons shown and
        /// light off, so LateUpdate can trigger the crane again.
        /// </summary>
        public override void ResetObjectState()
        {
            base.ResetObjectState();

            isCraneAnimate = false;
            BlockSteeringButtons = false;
            EnableLight = false;
        }

        private void PlayCraneAnimation()
        {
            // Both coroutines start in the same frame. StopAll stops them by the same names.
            StartCoroutine("CraneAnim");
            StartCoroutine("RunCameraAnim");
        }

        MakeSpriteTransparentWithGameRecorderState mst = null;

        /// <summary>
        /// Blocks steering, raises the crane and switches off whatever light the crane controller
        /// last held. It then zeroes the vehicle's linear and angular velocity before the
        /// five-second wait. Afterwards it hands this checkpoint's light to the controller and
        /// lowers the crane. A CraneAnimController must exist in the scene.
        /// </summary>
        IEnumerator CraneAnim()
        {
            BlockSteeringButtons = true;
            
            CraneAnimController craneController = FindObjectOfType<CraneAnimController>();
            craneController.Reach_up();
            if (craneController.currentLight)
            {
                craneController.currentLight.SetActive(false);
            }
            ParkingGame.Gameplay.GameManager.Instance.Vehicle.Rigidbody.velocity = Vector3.zero;
            ParkingGame.Gameplay.GameManager.Instance.Vehicle.Rigidbody.angularVelocity = Vector3.zero;
            yield return new WaitForSeconds(5);

            // On Medium or slower devices the light stays off, which leaves isCraneAnimate as the
            // only guard against a restart.
            if (!Performance.DevicePerformance.Instance.ClassSlowerEqual(Performance.DevicePerformanceClass.Medium))
            {
                EnableLight = true;
            }

            craneController.currentLight = lightGO;
            craneController.Reach_down();
        }

        /// <summary>
        /// Write-only. True puts the sprite-transparency component into its transparent state, and
        /// false puts it into the Recording state. The component is looked up once and cached; if
        /// none exists, setting this does nothing.
        /// </summary>
        bool BlockSteeringButtons
        {
            set
            {
                if (!mst)
                    mst = FindObjectOfType<MakeSpriteTransparentWithGameRecorderState>();
                if (mst)
                {
                    if (value)
                    {
                        mst.SetState(mst.stateTransparent);
                    }
                    else
                    {
                        mst.SetState(GameStateRecorder.RecorderState.Recording);
                    }
                }
            }
        }

        /// <summary>
        /// progress grows by deltaTime times camAnimSpeed each frame. With speed 1 at 60 fps it
        /// reaches 1 after about 60 frames, or one second. Mathf.Lerp clamps t, so a last step past
        /// 1 lands exactly on the targets. Start values are captured once, while the angle targets
        /// are read every frame. The distance target is the camera transform's distance from the
        /// vehicle at the start.
        /// </summary>
        IEnumerator RunCameraAnim()
        {
            cameraAnim = true;
            if (!cam)
            {
                cam = Cameras.CameraSettingsManager.Instance.CarCamera;
            }

            float progress = 0;

            float camYaw = cam.yawAngle;
            float camDist = cam.distance;
            float camPitch = cam.pitchAngle;
            float dist = Vector3.Distance(cameraTrans.position, Gameplay.GameManager.Instance.Vehicle.transform.position);

            Cameras.CameraSettingsManager.Instance.SetOutsideCameraPosition(Cameras.RelativeCameraPosition.Free);
            while (progress < 1)
            {
                progress += Time.deltaTime * camAnimSpeed;
              
                if (invertCameraRotation)
                {
                    // Subtracting 360 sends the yaw the other way round. For a start of 10 and a
                    // target of 350, the plain blend turns +340, while the inverted one aims at
                    // -10 and turns -20.
                    cam.yawAngle = Mathf.Lerp(camYaw, cameraTrans.localEulerAngles.y - 360, progress);
                }
                else
                {
                    cam.yawAngle = Mathf.Lerp(camYaw, cameraTrans.localEulerAngles.y, progress);
                }
                cam.distance = Mathf.Lerp(camDist, dist, progress);
                cam.pitchAngle = Mathf.Lerp(camPitch, cameraTrans.localEulerAngles.x, progress);

                yield return new WaitForEndOfFrame();
            }

            cameraAnim = false;
        }

    }

}
