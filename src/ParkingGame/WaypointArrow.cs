/*
 * Drives a 3D arrow attached above the player's vehicle that points at the next goal. On level
 * load it spawns the arrow prefab under the vehicle when the level has waypoints, picks a final
 * target and makes the arrow material fully transparent. Each Update turns the arrow toward the
 * active waypoint until all are visited, then toward that final target. Finishing or restarting a
 * game moves the arrow back under this object, far from the origin.
 */
using UnityEngine;
using ParkingGame.Gameplay;
using ParkingGame.Waypoints;
using ParkingGame.Levels;
using CyroRex;


namespace ParkingGame
{
    public class WaypointArrow : MonoBehaviour
    {
        Transform RootTransform;
        Transform ArrowTransform;

        public Transform target;
        public Transform parkingZone;
        public Material arrowMaterial;
        public GameObject waypointArrowPrefab;
        public bool isArrowEnabled = false;
        private Color colTemp;
        private Transform carParent;
        private Vector3 relativePos;
        private Quaternion rrotation;
        public Transform tempArrow;
        public Transform ghostCar;
        Vector3 temp = Vector3.zero;
        public GhostPlayer ghostCarTransform;

        private void Awake()
        {
            // colTemp keeps the material colour so HideArrow changes only its alpha. The component
            // starts disabled, so Update runs only after a level has loaded.
            colTemp = arrowMaterial.color;

            GameManager.Instance.LevelLoaded += HandleLevelLoaded;
            GameManager.Instance.GameFinished += HandleGameFinished;
            GameManager.Instance.GameRestart += HandleGameFinished;
            enabled = false;

        }

        void HandleGameFinished()
        {
            // Re-parents the arrow to this object and places it at local (5000, 5000, 0) rather
            // than destroying it.
            if (RootTransform != null)
            {
                RootTransform.parent = gameObject.transform;
                RootTransform.localPosition = new Vector3(5000, 5000, 0);
            }
        }
        void HideArrow()
        {
            colTemp.a = 0;
            arrowMaterial.color = colTemp;
        }

        void HandleLevelLoaded()
        {
            enabled = true;
           
            // With no waypoints no arrow is spawned, so the transform checks in Update skip all
            // rotation.
            if (WaypointManager.Instance.Waypoints.Count == 0)
                isArrowEnabled = false;
            else
                isArrowEnabled = true;

            VehiclePlacement vehPlacement = FindObjectOfType(typeof(VehiclePlacement)) as VehiclePlacement;
            GameFinishMonitor gm = FindObjectOfType(typeof(GameFinishMonitor)) as GameFinishMonitor;
            if(GhostManager.Instance.ghostCar != null)
                ghostCar = GhostManager.Instance.ghostCar.bodyTrans;
			else
				ghostCar = null;

            // A ghost car body, when present, wins over both other targets. Otherwise the finish
            // monitor, checked second, overrides the vehicle placement. With neither component
            // found, only the ghost car can be chosen, and parkingZone otherwise keeps its earlier
            // value.
            if (vehPlacement == null)
            {
            }
            else if (ghostCar != null)
            {
                parkingZone = ghostCar;
                Debug.Log("USTAWIAM TARGET1: " + parkingZone.name);
            }
            else
            {
                parkingZone = vehPlacement.gameObject.transform;
                Debug.Log("USTAWIAM TARGET2: " + parkingZone.name);
            }

            if (gm == null)
            {
            }
            else if (ghostCar != null)
                parkingZone = ghostCar;
            else
                parkingZone = gm.gameObject.transform;

            if (vehPlacement == null && gm == null)
            {
                if (ghostCar != null)
                    parkingZone = ghostCar;
            }

            if (isArrowEnabled)
            {
                // The prefab's first child is the part that rotates. The root sits 3.5 up and 1
                // back in the vehicle's local space and moves with it. A Vehicle must exist in the
                // scene.
                RootTransform = Instantiate(waypointArrowPrefab).transform;
                Vehicle vehicle = FindObjectOfType(typeof(Vehicle)) as Vehicle;
                RootTransform.parent = vehicle.transform;
                ArrowTransform = RootTransform.GetChild(0);
                RootTransform.localPosition = new Vector3(0, 3.5f, -1);
            }

           HideArrow();
        }

        void OnDestroy()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
                GameManager.Instance.GameFinished -= HandleGameFinished;
                GameManager.Instance.GameRestart -= HandleGameFinished;
            }
        }

        void Update()
        {

            // While waypoints remain, only the yaw of the look rotation is kept. It is eased in
            // with t equal to deltaTime times 2, so the arrow swings over several frames instead
            // of snapping.
            if (WaypointManager.Instance.VisitedAll == false)
            {

                target = WaypointManager.Instance.ActiveWaypoint.transform;

                if (target && ArrowTransform && RootTransform)
                {
                    relativePos = target.position - ArrowTransform.position;
                    rrotation = Quaternion.LookRotation(relativePos);
                    temp = rrotation.eulerAngles;
                    temp.z = 0;
                    temp.x = 0;

                    ArrowTransform.rotation = Quaternion.Lerp(ArrowTransform.rotation, Quaternion.Euler(temp), Time.deltaTime * 2f);
                }
            }
            else
            {
                // A set ghostCarTransform replaces the target chosen at level load.
                if (ghostCarTransform != null)
                    parkingZone = ghostCarTransform.gameObject.transform;

                target = parkingZone;
                if (target && ArrowTransform && RootTransform)
                {


                        ArrowTransform.LookAt(target);

                    // temp's x and z are only ever set to zero, so this keeps just the local yaw
                    // from LookAt and flattens any tilt.
                    temp.y = ArrowTransform.localRotation.eulerAngles.y;
                    ArrowTransform.localRotation = Quaternion.Euler(temp);
                }
            }
        }

        /// <summary>
        /// Walks up the parents recursively and returns the nearest ancestor that carries a
        /// LevelElement, or null once the root is passed. The child itself is never checked.
        /// </summary>
        private Transform GetLevelElementRoot(Transform child)
        {
            if (child.parent == null)
                return null;

            LevelElement element = child.parent.gameObject.GetComponent<LevelElement>();

            if (element != null)
                return child.parent;

            return GetLevelElementRoot(child.parent);
        }
    }

}
