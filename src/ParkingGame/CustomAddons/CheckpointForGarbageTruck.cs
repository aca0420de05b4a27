/*
 * A checkpoint that acts when the car is parked in its zone while recording and the trash object
 * is still shown. It then hides that trash, blocks the steering buttons, plays the scene's
 * TrashController animation and blends the car camera toward a placed camera transform. The
 * trash's visibility also works as the switch that re-arms the sequence: hiding it stops
 * LateUpdate from firing again, and a return to Recording in a started game, or a reset, shows it
 * again. The camera and trash transforms and the inversion flag are saved to and restored from
 * elementParameters.
 */
using UnityEngine;
using System.Collections;

namespace ParkingGame.CustomAddons
{

    public class CheckpointForGarbageTruck : ParkingGame.Waypoints.Checkpoint
    {

        [SerializeField]
        private Transform cameraTrans;
        [SerializeField]
        private float camAnimSpeed = 1;
        [SerializeField]
        private GameObject trashTrans;

        /// <summary>
        /// Starts true and nothing syncs the object in Start, so the trash object changes only when
        /// EnableTrash receives a different value.
        /// </summary>
        private bool _enableTrash = true;
        [SerializeField]
        private bool invertCameraRotation;

        CarCameras cam;
        /// <summary>
        /// Guard against retriggering. It is serialized so it shows in the Inspector, and only
        /// StopAll or ResetObjectState clear it.
        /// </summary>
        [SerializeField]
        bool isTrashAnimate = false;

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

            ParkingGame.Waypoints.WaypointManager.Instance.WaypointVisited += Instance_WaypointVisited;
            cam = Cameras.CameraSettingsManager.Instance.CarCamera;
            GameStateRecorder.Instance.StateChanged += Instance_StateChanged;
        }

        void LateUpdate()
        {
            // Both the guard and the hidden trash must be cleared before this fires again. The
            // recording check keeps playback and rewind from starting it.
            if (IsParkedInZone && !isTrashAnimate && EnableTrash && GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
            {
                isTrashAnimate = true;
                PlayTrashAnimation();
            }
        }

        /// <summary>
        /// arg2 is not read. When all waypoints are visited and no GameFinishMonitor exists, the
        /// end-game animation plays. Otherwise, a visit to this index unblocks steering, disables
        /// the TrashController's trash and restores the back camera. A TrashController must exist
        /// in the scene.
        /// </summary>
        private void Instance_WaypointVisited(ParkingGame.Waypoints.Waypoint arg1, bool arg2)
        {
            if (ParkingGame.Waypoints.WaypointManager.Instance.VisitedAll &&
                FindObjectOfType<ParkingGame.Levels.GameFinishMonitor>() == null)
            {
                Gameplay.GameManager.Instance.PlayEndGameAnimation();
            }
            else if (arg1.Index == this.Index)
            {
                BlockSteeringButtons = false;
                FindObjectOfType<TrashController>().EnableTrash = false;
                ParkingGame.Cameras.CameraSettingsManager.Instance.SetCameraPosition(Cameras.RelativeCameraPosition.Back);
            }

        }

        /// <summary>
        /// Hiding the trash first makes the LateUpdate condition false. The scene's TrashController
        /// then plays its own animation while the camera coroutine runs beside it.
        /// </summary>
        private void PlayTrashAnimation()
        {
            BlockSteeringButtons = true;
            EnableTrash = false;

            TrashController controller = FindObjectOfType<TrashController>();
            controller.PlayAnim();

            StartCoroutine("RunCameraAnim");

        }
        /// <summary>
        /// Expects every "_3" camera key, every trashTrans key and the inversion flag written by
        /// ElementParametersSaving. A missing key, or a value of another boxed type, throws.
        /// </summary>
        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();

            if (elementParameters != null)
            {
                cameraTrans.localPosition = new Vector3(
                    (float)elementParameters["cameraTrans_3_PositionX"],
                    (float)elementParameters["cameraTrans_3_PositionY"],
                    (float)elementParameters["cameraTrans_3_PositionZ"]);
                cameraTrans.localEulerAngles = new Vector3(
                    (float)elementParameters["cameraTrans_3_RotationX"],
                    (float)elementParameters["cameraTrans_3_RotationY"],
                    (float)elementParameters["cameraTrans_3_RotationZ"]);

                trashTrans.transform.localPosition = new Vector3(
                    (float)elementParameters["trashTrans_PositionX"],
                    (float)elementParameters["trashTrans_PositionY"],
                    (float)elementParameters["trashTrans_PositionZ"]);
                trashTrans.transform.localEulerAngles = new Vector3(
                    (float)elementParameters["trashTrans_RotationX"],
                    (float)elementParameters["trashTrans_RotationY"],
                    (float)elementParameters["trashTrans_RotationZ"]);

                invertCameraRotation = (bool)elementParameters["invertCameraRotation"];
            }
        }

        /// <summary>
        /// Rewinding stops only the camera blend and clears the guard. Returning to Recording in a
        /// started game shows the trash again, so the next parking can trigger the sequence.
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
                    EnableTrash = true;
            }
        }

        /// <summary>
        /// The coroutine is stopped by name, so the string must match RunCameraAnim exactly.
        /// </summary>
        private void StopAll()
        {
            StopCoroutine("RunCameraAnim");
            isTrashAnimate = false;
        }

        /// <summary>
        /// Creates the dictionary if the base left it null, then stores both transforms' local
        /// position and Euler angles and the inversion flag under the keys ElementParametersLoaded
        /// reads.
        /// </summary>
        protected override void ElementParametersSaving()
        {
            base.ElementParametersSaving();

            if (elementParameters == null)
            {
                elementParameters = new System.Collections.Generic.Dictionary<object, object>();
            }

            elementParameters["cameraTrans_3_PositionX"] = cameraTrans.localPosition.x;
            elementParameters["cameraTrans_3_PositionY"] = cameraTrans.localPosition.y;
            elementParameters["cameraTrans_3_PositionZ"] = cameraTrans.localPosition.z;
            elementParameters["cameraTrans_3_RotationX"] = cameraTrans.localEulerAngles.x;
            elementParameters["cameraTrans_3_RotationY"] = cameraTrans.localEulerAngles.y;
            elementParameters["cameraTrans_3_RotationZ"] = cameraTrans.localEulerAngles.z;

            elementParameters["trashTrans_PositionX"] = trashTrans.transform.localPosition.x;
            elementParameters["trashTrans_PositionY"] = trashTrans.transform.localPosition.y;
            elementParameters["trashTrans_PositionZ"] = trashTrans.transform.localPosition.z;
            elementParameters["trashTrans_RotationX"] = trashTrans.transform.localEulerAngles.x;
            elementParameters["trashTrans_RotationY"] = trashTrans.transform.localEulerAngles.y;
            elementParameters["trashTrans_RotationZ"] = trashTrans.transform.localEulerAngles.z;

            elementParameters["invertCameraRotation"] = invertCameraRotation;
        }

        /// <summary>
        /// Readies the checkpoint for a new attempt: guard cleared, trash shown and steering
        /// buttons restored.
        /// </summary>
        public override void ResetObjectState()
        {
            base.ResetObjectState();

            isTrashAnimate = false;
            EnableTrash = true;
            BlockSteeringButtons = false;
        }

        /// <summary>
        /// Changes only on a real difference, then mirrors the value onto the trash object's active
        /// state.
        /// </summary>
        public bool EnableTrash
        {
            get
            {
                return _enableTrash;
            }

            set
            {
                if (value != _enableTrash)
                {
                    _enableTrash = value;
                    trashTrans.gameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// The same blend as the crane checkpoint, but with no running flag. progress grows by
        /// deltaTime times camAnimSpeed, so a speed of 0.5 takes about two seconds. Mathf.Lerp
        /// clamps t, so a last step past 1 lands on the targets. The distance target is measured
        /// once, from the camera transform to the vehicle.
        /// </summary>
        IEnumerator RunCameraAnim()
        {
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
                    // -360 makes the yaw blend go the other way round. For a start of 20 and a
                    // target of 300, the plain blend turns +280, while the inverted one aims at
                    // -60 and turns -80.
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
        }

        MakeSpriteTransparentWithGameRecorderState mst = null;

        /// <summary>
        /// Write-only. True sets the cached sprite-transparency component to its transparent state,
        /// and false sets it to Recording. If no such component is found, nothing happens.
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

    }

}
