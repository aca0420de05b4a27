/*
 * Moves or rotates this object's local transform along one axis between startingValue and
 * desiredValue, with startingValue read from the local pose captured in Awake and desiredValue
 * offset from it by distanceToCover. MoveGate advances currentValue each frame and writes it to
 * the transform; TriggerStartGateAnimation runs it forward and TriggerCloseGateAnimation backward,
 * each first stopping any running move. With isRandomMoving, RandomTimeAnimator picks a random
 * wait and offset and is chained again after each move. Rewind playback calls SetValues to stop
 * both coroutines and pose the transform directly, and PlayAnimationAfterRewind resumes motion
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using ParkingGame.Gameplay;
using System;

namespace PortCustoms
{

    public class PortScriptAnimations : MonoBehaviour
    {

        public PortAnimationAxis axisToMoveIn = PortAnimationAxis.Z;
        private Transform myTransform;
        /// <summary>
        /// Local pose at Awake; restarts return here, and every pose keeps these values on the axes
        /// that don't move.
        /// </summary>
        private Vector3 originalPosition;
        private Vector3 originalRotation;
        /// <summary>
        /// These three floats are Euler degrees for rotation or local units for position, all on
        /// axisToMoveIn.
        /// </summary>
        [HideInInspector]
        public float startingValue;
        [HideInInspector]
        public float currentValue;
        [HideInInspector]
        public float desiredValue;
        // Define under what axis animation will refer to these values. This instance will either animate rotation or position.
        public PortAnimationTransformType transformType;
        // This value defines should animation move forward to 'distanceToCover' or backwards
        public bool invertDirection;
        /// <summary>
        /// True while MoveGate runs; RandomTimeAnimator skips its move when it is set, and rewind
        /// records it.
        /// </summary>
        [HideInInspector]
        public bool isAnimating;
        /// <summary>
        /// Set by the close trigger and cleared when MoveGate completes, so after rewind the
        /// recorded direction resumes.
        /// </summary>
        [HideInInspector]
        public bool isPlayingCloseAnimation;
        /// <summary>
        /// When set, PlayAnimationAfterRewind resumes nothing.
        /// </summary>
        [HideInInspector]
        public bool externalControl;

        public event Action AnimationStarted;

        public event Action AnimationEnded;

        private void OnAnimationStarted()
        {
            if (AnimationStarted != null)
            {
                AnimationStarted();
            }
        }

        private void OnAnimationEnded()
        {
            if (AnimationEnded != null)
            {
                AnimationEnded();
            }
        }

        /// <summary>
        /// Held so StopCoroutine can stop exactly these enumerators.
        /// </summary>
        private IEnumerator animationCoroutine;
        private IEnumerator randomCoroutine;

        // The amount that we wish to animate, this works only forward, this option could be reverted by using invertDirection.
        public float distanceToCover;
        // This value defines animation speed
        [Range(0.01f, 1f)]
        public float animationSpeed = 0.2f;

        [Header("Random move settings")]
        // Define should this animation loop be independent, this means it will be played anyway at random steps
        public bool isRandomMoving;
        /// <summary>
        /// Random moves pick an offset between this and distanceToCover, in either direction.
        /// </summary>
        public float minDistanceToCover;
        /// <summary>
        /// The random wait before each move is drawn between these two, in seconds.
        /// </summary>
        public float minTimeBetweenAnimations;
        public float maxTimeBetweenAnimations;

        // Use this for initialization
        void Awake()
        {
            myTransform = transform;
            originalPosition = myTransform.localPosition;
            originalRotation = myTransform.localEulerAngles;
            // Runs after the pose is captured, since startingValue is read from it.
            CalculateDesiredValues();
        }

        private void Start()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameRestart += HandleGameRestart;
                GameManager.Instance.GameStarted += HandleGameStarted;
            }
        }

        private void OnDestroy()
        {
            TriggerStopWaitForRandTime();
            TriggerStopGateAnimation();
            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameRestart -= HandleGameRestart;
                GameManager.Instance.GameStarted -= HandleGameStarted;
            }
        }

        private void HandleGameRestart()
        {
            myTransform.localPosition = originalPosition;
            myTransform.localEulerAngles = originalRotation;
            // Paired with the flip inside CalculateDesiredValues so the two cancel and the sign
            // stays as Awake left it: 3 becomes -3 in Awake, then -3 turns to 3 here and back to
            // -3.
            if (invertDirection)
            {
                distanceToCover *= -1f;
            }
            TriggerStopGateAnimation();
            TriggerStopWaitForRandTime();
            // The flags are cleared here because stopping the coroutine skips MoveGate's own
            // cleanup.
            isAnimating = false;
            isPlayingCloseAnimation = false;
            CalculateDesiredValues();
        }

        private void HandleGameStarted()
        {
            // Only random movers start on their own; others wait for a trigger call.
            if (isRandomMoving)
            {
                randomCoroutine = RandomTimeAnimator();
                StartCoroutine(randomCoroutine);
            }
        }

        private void CalculateDesiredValues()
        {
            // axisToMoveIn chooses which component of the captured pose becomes startingValue, and
            // transformType whether it is the position or the Euler angle.
            switch (axisToMoveIn)
            {
                case PortAnimationAxis.X:
                    switch (transformType)
                    {
                        case PortAnimationTransformType.Rotation:
                            startingValue = originalRotation.x;
                            break;
                        case PortAnimationTransformType.Position:
                            startingValue = originalPosition.x;
                            break;
                    }
                    break;
                case PortAnimationAxis.Y:
                    switch (transformType)
                    {
                        case PortAnimationTransformType.Rotation:
                            startingValue = originalRotation.y;
                            break;
                        case PortAnimationTransformType.Position:
                            startingValue = originalPosition.y;
                            break;
                    }
                    break;
                case PortAnimationAxis.Z:
                    switch (transformType)
                    {
                        case PortAnimationTransformType.Rotation:
                            startingValue = originalRotation.z;
                            break;
                        case PortAnimationTransformType.Position:
                            startingValue = originalPosition.z;
                            break;
                    }
                    break;
            }
            if (invertDirection)
            {
                distanceToCover *= -1f;
            }
            // e.g. start z 2 and distanceToCover 3 give desiredValue 5; inverted, distanceToCover
            // becomes -3 and desiredValue -1.
            currentValue = startingValue;
            desiredValue = currentValue + distanceToCover;
        }

        private void SetProperValueOnAxis()
        {
            switch (transformType)
            {
                case PortAnimationTransformType.Position:
                    SetPosition();
                    break;
                case PortAnimationTransformType.Rotation:
                    SetRotation();
                    break;
            }
        }

        private void SetPosition()
        {
            // Starting from the captured pose means only the chosen axis moves; the other two stay
            // at their Awake values.
            Vector3 targetPosition = originalPosition;
            switch (axisToMoveIn)
            {
                case PortAnimationAxis.X:
                    targetPosition.x = currentValue;
                    break;
                case PortAnimationAxis.Y:
                    targetPosition.y = currentValue;
                    break;
                case PortAnimationAxis.Z:
                    targetPosition.z = currentValue;
                    break;
            }
            myTransform.localPosition = targetPosition;
        }

        private void SetRotation()
        {
            Vector3 targetRotation = originalRotation;
            switch (axisToMoveIn)
            {
                case PortAnimationAxis.X:
                    targetRotation.x = currentValue;
                    break;
                case PortAnimationAxis.Y:
                    targetRotation.y = currentValue;
                    break;
                case PortAnimationAxis.Z:
                    targetRotation.z = currentValue;
                    break;
            }
            myTransform.localRotation = Quaternion.Euler(targetRotation);
        }

        public void PlayAnimationAfterRewind()
        {
            if (!externalControl)
            {
                // These flags are the values playback restored, so the move resumes in the
                // recorded direction from the restored currentValue.
                if (isAnimating)
                {
                    if (isPlayingCloseAnimation)
                    {
                        TriggerCloseGateAnimation();
                    }
                    else
                    {
                        TriggerStartGateAnimation();
                    }
                }
                else
                {
                    // Idle random movers restart their wait, since SetValues stopped it during
                    // playback.
                    if (isRandomMoving)
                    {
                        randomCoroutine = RandomTimeAnimator();
                        StartCoroutine(randomCoroutine);
                    }
                }
            }
        }

        public void SetValues(float sV, float cV, float dV, bool iA, bool iC, float interpolationProgress)
        {
            startingValue = sV;
            currentValue = Mathf.Lerp(cV, currentValue, interpolationProgress);
            desiredValue = dV;
            isAnimating = iA;
            isPlayingCloseAnimation = iC;
            SetValues();
        }

        public void SetValues(float sV, float cV, float dV, float nSV, float nCV, float nDV, bool iA, bool iC, float interpolationProgress)
        {
            startingValue = sV;
            // Blends the two recorded positions; e.g. cV 10, nCV 20 and progress 0.25 give 12.5.
            // Only the next record's current value is used.
            currentValue = Mathf.Lerp(cV, nCV, interpolationProgress);
            desiredValue = dV;
            isAnimating = iA;
            isPlayingCloseAnimation = iC;
            SetValues();
        }

        private void SetValues()
        {
            // Playback owns the transform, so any running or waiting animation is stopped before
            // posing.
            TriggerStopWaitForRandTime();
            TriggerStopGateAnimation();
            SetProperValueOnAxis();
        }

        IEnumerator RandomTimeAnimator()
        {
            // Float Range includes both ends; the int range 0..2 yields 0 or 1, mapped below to -1
            // or +1.
            float timeToWait = UnityEngine.Random.Range(minTimeBetweenAnimations, maxTimeBetweenAnimations);
            float rangeToMove = UnityEngine.Random.Range(minDistanceToCover, distanceToCover);
            int direction = UnityEngine.Random.Range(0, 2) < 1 ? -1 : 1;
            yield return new WaitForSeconds(timeToWait);
            // A triggered move may have started during the wait; this move is dropped and the
            // chain ends until MoveGate's completion starts a new one.
            if (isAnimating)
            {
                randomCoroutine = null;
                yield break;
            }
            startingValue = currentValue;
            desiredValue = currentValue + rangeToMove * direction;
            if (transformType == PortAnimationTransformType.Rotation)
            {
                // e.g. current 170 and a move of +20 give 190, so it flips to 150.
                if (desiredValue > 180 || desiredValue < -180)
                {
                    //Loop on other side
                    desiredValue = currentValue - rangeToMove * direction;
                }
            }
            TriggerStartGateAnimation();
        }

        IEnumerator MoveGate(float beginValue, float valueToMoveTo)
        {
            float progress = 0;
            // Progress starts from where currentValue sits between the ends, so an interrupted or
            // rewound move continues instead of restarting; InverseLerp clamps to 0..1.
            progress = Mathf.InverseLerp(beginValue, valueToMoveTo, currentValue);
            isAnimating = true;
            OnAnimationStarted();
            while (progress < 1f)
            {
                // Waits before the first step, so the move begins one frame after the trigger.
                yield return new WaitForEndOfFrame();
                progress += Time.deltaTime * animationSpeed;
                // Snapping above 0.99 makes the final value exact and ends the loop.
                if (0.99 < progress)
                {
                    progress = 1f;
                }
                currentValue = Mathf.Lerp(beginValue, valueToMoveTo, progress);
                SetProperValueOnAxis();
            }

            // Reached only when the move completes; StopCoroutine skips this cleanup.
            animationCoroutine = null;
            isAnimating = false;
            isPlayingCloseAnimation = false;
            // Random movers chain their next wait from here.
            if (isRandomMoving)
            {
                randomCoroutine = RandomTimeAnimator();
                StartCoroutine(randomCoroutine);
            }
            OnAnimationEnded();
        }

        public void TriggerStartGateAnimation()
        {
            TriggerStopGateAnimation();
            // Forward from startingValue, resuming from currentValue if partway through.
            animationCoroutine = MoveGate(startingValue, desiredValue);
            StartCoroutine(animationCoroutine);
        }

        public void TriggerCloseGateAnimation()
        {
            TriggerStopGateAnimation();
            isPlayingCloseAnimation = true;
            // Ends are reversed: a 2 to 5 forward move becomes 5 to 2, resuming from wherever
            // currentValue sits.
            animationCoroutine = MoveGate(desiredValue, startingValue);
            StartCoroutine(animationCoroutine);
        }

        private void TriggerStopGateAnimation()
        {
            if (animationCoroutine != null)
            {
                StopCoroutine(animationCoroutine);
            }
            animationCoroutine = null;
        }

        private void TriggerStopWaitForRandTime()
        {
            if (randomCoroutine != null)
            {
                StopCoroutine(randomCoroutine);
            }
            randomCoroutine = null;
        }

    }

}
