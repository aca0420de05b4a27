/*
 * A checkpoint carrying a fire effect that the player puts out with a water cannon. Fire turns on
 * when the waypoint one or two indices before this one is visited, or at level load when this is
 * the active waypoint or the one after it. It turns off when this checkpoint itself is visited.
 * Parking in the zone while recording starts the cannon animation, and putting the fire out while
 * parked reverses it. When recording resumes after a rewind, the cannon flag is reset and the fire
 * is restored from the active-waypoint check or from the replayed EnableWaterCannon_recorded
 * value. Fire and camera transforms are saved and loaded through the element parameter dictionary.
 */
using UnityEngine;

namespace ParkingGame.CustomAddons
{
    public class CheckpointWithFire : ParkingGame.Waypoints.Checkpoint
    {
        [SerializeField]
        private Transform fireParticles;
        
        [SerializeField]
        private Transform cameraTrans;

        [SerializeField]
        private Transform waterHit;

        [SerializeField]
        private ParticleSystem[] particles;

        /// <summary>
        /// Found in the scene the first time the cannon state changes.
        /// </summary>
        WaterCannonController waterCannon;

        [SerializeField]
        private bool invertCameraRotation;

        /// <summary>
        /// Set when rewinding begins, so the next switch to Recording re-evaluates the fire state.
        /// </summary>
        bool unlockRewind;

        public bool _enableFireParticles;
        /// <summary>
        /// Written by the state recorder's SetFrame during replay and read only when recording
        /// resumes.
        /// </summary>
        public bool EnableWaterCannon_recorded;


        private bool _enableWaterCannon;
        /// <summary>
        /// Acts only on a change. RunCannonAnimation receives the negated value, so true passes
        /// false. With no WaterCannonController, an error is logged but the flag still changes, so
        /// setting the same value again does nothing.
        /// </summary>
        private bool EnableWaterCannon
        {
            set
            {
                if (_enableWaterCannon != value)
                {
                    _enableWaterCannon = value;
                    if (!waterCannon)
                    {
                        waterCannon = FindObjectOfType<WaterCannonController>();
                    }
                    if (waterCannon)
                    {
                        waterCannon.RunCannonAnimation(waterHit, !value, cameraTrans, invertCameraRotation);
                    }
                    else
                    {
                        Debug.LogError("<<<<< Add WaterCannonController to your vehice !!! >>>>>");
                    }
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Each singleton is checked for null before its event is unsubscribed.
            if (ParkingGame.Waypoints.WaypointManager.Instance != null)
            {
                ParkingGame.Waypoints.WaypointManager.Instance.WaypointVisited -= Instance_WaypointVisited;
            }

            if (ParkingGame.Gameplay.GameManager.Instance != null)
            {
                ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= CheckWaypointsAtStart;
            }

            if (GameStateRecorder.Instance != null)
            {
                GameStateRecorder.Instance.StateChanged -= Instance_StateChanged;
            }
        }

        protected override void Start()
        {
            base.Start();

            ParkingGame.Waypoints.WaypointManager.Instance.WaypointVisited += Instance_WaypointVisited;
            // When the level was already loaded before Start, the check runs now; the subscription
            // below covers later loads.
            if (ParkingGame.Gameplay.GameManager.Instance.IsLevelLoaded)
            {
                CheckWaypointsAtStart();
            }

            ParkingGame.Gameplay.GameManager.Instance.LevelLoaded += CheckWaypointsAtStart;
            GameStateRecorder.Instance.StateChanged += Instance_StateChanged;
        }

        void Instance_StateChanged(GameStateRecorder.RecorderState  obj)
        {
            if (obj == GameStateRecorder.RecorderState.Recording)
            {
                // Runs after a rewind with the game started, or whenever this is the active
                // waypoint. The cannon flag is cleared directly, without running its animation.
                // The active waypoint's fire always comes back on; otherwise it takes the value
                // SetFrame replayed.
                if ((unlockRewind && ParkingGame.Gameplay.GameManager.Instance.IsGameStarted) ||
                    ParkingGame.Waypoints.WaypointManager.Instance.ActiveWaypoint == this)
                {
                    _enableWaterCannon = false;

                    if (ParkingGame.Waypoints.WaypointManager.Instance.ActiveWaypoint == this)
                    {
                        EnableFireParticles = true;
                    }
                    else
                    {
                        EnableFireParticles = EnableWaterCannon_recorded;
                    }

                    unlockRewind = false;
                }
               
            }
            else if (obj == GameStateRecorder.RecorderState.Rewinding)
            {
                unlockRewind = true;
            }
            
        }

        void CheckWaypointsAtStart()
        {
            if (ParkingGame.Waypoints.WaypointManager.Instance.ActiveWaypoint)
            {
                // With the active waypoint at index 3, this lights checkpoints 3 and 4.
                if (ParkingGame.Waypoints.WaypointManager.Instance.ActiveWaypoint == this || 
                    ParkingGame.Waypoints.WaypointManager.Instance.ActiveWaypoint.Index + 1 == Index)
                {
                    EnableFireParticles = true;
                }
            }
        }

        void LateUpdate()
        {
            // While parked and recording, the cannon is requested every late update; the setter
            // turns repeats into no-ops, and nothing is requested during a rewind.
            if (IsParkedInZone && GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
            {
                EnableWaterCannon = true;
            }
        }

        void Instance_WaypointVisited(ParkingGame.Waypoints.Waypoint arg1, bool arg2)
        {
            // Visiting waypoint 5 lights checkpoints 6 and 7; visiting this checkpoint itself puts
            // its own fire out.
            if (arg1.Index + 1 == Index || arg1.Index + 2 == Index)
            {
                EnableFireParticles = true;
            }
            else if(arg1.Index == Index)
            {
                EnableFireParticles = false;
            }
        }

        public bool EnableFireParticles
        {
            get { return _enableFireParticles; }
            set 
            {
                // Particles are started or stopped only on an actual change.
                if (_enableFireParticles != value)
                {
                    _enableFireParticles = value;
                    EnableParticles(value);
                }
            }
        }
       
        void EnableParticles(bool _enable)
        {
            foreach(ParticleSystem p in particles)
            {
                if (_enable)
                {
                    p.Play();
                }
                else
                {
                    p.Stop();
                }
            }

            // Putting the fire out while parked reverses the cannon animation through
            // EnableWaterCannon.
            if (!_enable && IsParkedInZone)
            {
                EnableWaterCannon = false;
            }
        }

        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();
            // The twelve transform values are cast directly. Only invertCameraRotation is read
            // inside a try, so when it is absent a warning is logged and the serialized value
            // stays.
            if (elementParameters != null)
            {
                fireParticles.localPosition = new Vector3((float)elementParameters["fireParticlesPositionX"],
                                                  (float)elementParameters["fireParticlesPositionY"],
                                                  (float)elementParameters["fireParticlesPositionZ"]);

                fireParticles.localEulerAngles = new Vector3((float)elementParameters["fireParticlesRotationX"],
                                                (float)elementParameters["fireParticlesRotationY"],
                                                (float)elementParameters["fireParticlesRotationZ"]);

                cameraTrans.localPosition = new Vector3((float)elementParameters["cameraTransPositionX"],
                                                  (float)elementParameters["cameraTransPositionY"],
                                                  (float)elementParameters["cameraTransPositionZ"]);

                cameraTrans.localEulerAngles = new Vector3((float)elementParameters["cameraTransRotationX"],
                                                (float)elementParameters["cameraTransRotationY"],
                                                (float)elementParameters["cameraTransRotationZ"]);

                try
                {
                    invertCameraRotation = (bool)elementParameters["invertCameraRotation"];
                }
                catch
                {
                    Debug.LogWarning("invertCameraRotation wasn't saved in checkpoint for fire");
                }
            }
        }

        protected override void ElementParametersSaving()
        {
            base.ElementParametersSaving();
            // Creates the dictionary when the base left none, then writes every key that
            // ElementParametersLoaded reads.
            if (elementParameters == null)
            {
                elementParameters = new System.Collections.Generic.Dictionary<object, object>();
            }
            
            elementParameters["fireParticlesPositionX"] = fireParticles.localPosition.x;
            elementParameters["fireParticlesPositionY"] = fireParticles.localPosition.y;
            elementParameters["fireParticlesPositionZ"] = fireParticles.localPosition.z;

            elementParameters["fireParticlesRotationX"] = fireParticles.localEulerAngles.x;
            elementParameters["fireParticlesRotationY"] = fireParticles.localEulerAngles.y;
            elementParameters["fireParticlesRotationZ"] = fireParticles.localEulerAngles.z;

            elementParameters["cameraTransPositionX"] = cameraTrans.localPosition.x;
            elementParameters["cameraTransPositionY"] = cameraTrans.localPosition.y;
            elementParameters["cameraTransPositionZ"] = cameraTrans.localPosition.z;

            elementParameters["cameraTransRotationX"] = cameraTrans.localEulerAngles.x;
            elementParameters["cameraTransRotationY"] = cameraTrans.localEulerAngles.y;
            elementParameters["cameraTransRotationZ"] = cameraTrans.localEulerAngles.z;

            elementParameters["invertCameraRotation"] = invertCameraRotation;
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            // The cannon flag is cleared directly, so no reverse animation runs when the fire is
            // put out next. A transparent sprite helper is then set back to its Recording state.
            _enableWaterCannon = false;
            EnableFireParticles = false;

            MakeSpriteTransparentWithGameRecorderState mst = FindObjectOfType<MakeSpriteTransparentWithGameRecorderState>();
            if (mst && mst.isTransparent)
            {
                mst.SetState(GameStateRecorder.RecorderState.Recording);
            }
        }
    }
}
