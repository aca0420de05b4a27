/*
 * Opens and closes a PortScriptAnimations found in its children whenever objects on the TrafficCar
 * or Vehicle layers enter or leave a box taken from this object's BoxCollider. While a game runs,
 * a coroutine polls that box every half second and TriggerRightAnimation turns the count into open
 * or close calls, using triggered so each fires only once per transition. GameManager events start
 * the poll on GameStarted, stop it on finish, restart or level load, and reset the open state.
 */
using UnityEngine;
using System.Collections;
using ParkingGame.Gameplay;

namespace PortCustoms
{

    public class PortScriptAnimationTrigger : MonoBehaviour
    {

        private PortScriptAnimations myAnimation;
        private Vector3 boxCenter;
        private Vector3 boxSize;
        /// <summary>
        /// One slot only, so the overlap count is always 0 or 1: something present or empty.
        /// </summary>
        private Collider[] results;
        private IEnumerator checkCarsCoroutine;
        // It is layermask, it defines which layers we wish to check.
        private int layerMask;
        private int numberOfCollidersInTrigger;
        private bool triggered;

        private void Awake()
        {
            if (myAnimation == null)
            {
                myAnimation = GetComponentInChildren<PortScriptAnimations>();
            }
            if (myAnimation == null)
            {
                // With no animation to drive, the component removes itself.
                Destroy(this);
            }
            results = new Collider[1];
            BoxCollider myCollider = GetComponent<BoxCollider>();
            // The centre is converted to world space once here, while the rotation is read live on
            // each poll.
            boxCenter = transform.TransformPoint(myCollider.center);
            boxSize = myCollider.size;
            layerMask = LayerMask.GetMask("TrafficCar", "Vehicle");
            // We must disable this collider, because it is used as script or something, we check if objects are within box
            myCollider.enabled = false;
        }

        private void Start()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameRestart += GameManager_Instance_HandleGameRestart;
                GameManager.Instance.LevelLoaded += GameManager_Instance_HandleGameRestart;
                GameManager.Instance.GameStarted += GameManager_Instance_GameStarted;
                GameManager.Instance.GameFinished += GameManager_Instance_GameFinished;
                GameManager.Instance.GameStateChanged += GameManager_Instance_GameStateChanged;
            }
        }

        private void GameManager_Instance_GameStateChanged(GameState obj)
        {
            switch (obj)
            {
                case GameState.CheckingContinue:
                    // Clears the open state without playing the close animation.
                    numberOfCollidersInTrigger = 0;
                    triggered = false;
                    break;
            }
        }

        private void GameManager_Instance_HandleGameRestart()
        {
            numberOfCollidersInTrigger = 0;
            triggered = false;
            // Also stops polling, so the next GameStarted can begin a fresh coroutine.
            GameManager_Instance_GameFinished();
        }

        private void GameManager_Instance_GameFinished()
        {
            if (checkCarsCoroutine != null)
            {
                StopCoroutine(checkCarsCoroutine);
                checkCarsCoroutine = null;
            }
        }

        private void GameManager_Instance_GameStarted()
        {
            // The guard avoids a second poll loop if GameStarted fires again while one is running.
            if (checkCarsCoroutine == null)
            {
                checkCarsCoroutine = CheckIfCarsInTrigger();
                StartCoroutine(checkCarsCoroutine);
            }
        }

        private void TriggerRightAnimation()
        {
            if (!triggered)
            {
                // Opens on the first poll that finds an object, then waits until a poll finds none
                // before closing.
                if (numberOfCollidersInTrigger == 1)
                {
                    //Trigger animation
                    myAnimation.TriggerStartGateAnimation();
                    triggered = true;
                }
            }
            else
            {
                if (numberOfCollidersInTrigger == 0)
                {
                    //Trigger close animation
                    myAnimation.TriggerCloseGateAnimation();
                    triggered = false;
                }
            }
        }

        private IEnumerator CheckIfCarsInTrigger()
        {
            while (true)
            {
                // Half extents are passed, as OverlapBox expects; e.g. size (4,2,6) queries
                // ±(2,1,3) around the centre.
                numberOfCollidersInTrigger = Physics.OverlapBoxNonAlloc(boxCenter, boxSize / 2, results, this.transform.rotation, layerMask);
                TriggerRightAnimation();
                // Opening or closing can lag a car's arrival or exit by up to half a second.
                yield return new WaitForSeconds(0.5f);
            }
        }

        private void OnDestroy()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameRestart -= GameManager_Instance_HandleGameRestart;
                GameManager.Instance.LevelLoaded -= GameManager_Instance_HandleGameRestart;
                GameManager.Instance.GameStarted -= GameManager_Instance_GameStarted;
                GameManager.Instance.GameFinished -= GameManager_Instance_GameFinished;
                GameManager.Instance.GameStateChanged -= GameManager_Instance_GameStateChanged;
            }
        }

        public void SetValues(int countOfColliders)
        {
            // The next poll overwrites this count.
            numberOfCollidersInTrigger = countOfColliders;
        }

    }

}
