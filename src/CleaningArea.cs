/*
 * Tracks how much of a cleanable area has been swept, by counting its child trigger colliders that
 * report themselves cleaned, and hides the area once enough is done. Each child collider is worth
 * an equal share of the whole. The fraction is recomputed on every read of GetCleanedAreaValue.
 * UpdateProgressBar pushes it to an assigned progress icon, and the manager calls it while a
 * cleaner is inside the area. ResetObjectState returns the area, its colliders and the manager's
 * cleaning flag to their starting state.
 */
using UnityEngine;
using ParkingGame.Levels;

public class CleaningArea : LevelElement
{
    public bool isCleaned;

    public CleaningAreaMainCollider mainCollider;
    public CleaningAreaCollider[] cleaningAreaColliders;
    public Renderer mainRend;
    public ProgressIcon progressIcon;

    [SerializeField]
    float _getCleanedAreaValue;

    [SerializeField]
    float colliderVal;

    void Start()
    {
        cleaningAreaColliders = GetComponentsInChildren<CleaningAreaCollider>();
        // Each child counts for an equal share of the area; with 25 children, each cleaned one
        // adds 0.04.
        colliderVal = 1f / cleaningAreaColliders.Length;
        mainRend.enabled = true;
    }

    public float GetCleanedAreaValue
    {
        get
        {
           if (WholeAreaCleaned)
            {
                _getCleanedAreaValue = 1f;
            }
           else
           {
               _getCleanedAreaValue = 0f;
               foreach(CleaningAreaCollider c in cleaningAreaColliders)
               {
                   if (c.isCleaned)
                   {
                       _getCleanedAreaValue += colliderVal;
                   }
               }
               // With 25 colliders, 24 cleaned gives 0.96, which passes this test, so one patch
               // may stay uncleaned. Passing it latches WholeAreaCleaned, so later reads return 1
               // without counting.
               if (_getCleanedAreaValue > 0.95f)
               {
                   _getCleanedAreaValue = 1f;
                   WholeAreaCleaned = true;
               }
           }
            return _getCleanedAreaValue;
        }
    }

    public bool WholeAreaCleaned
    {
        get { return isCleaned; }
        // Setting true hides the renderer and disables the main trigger, and setting false shows
        // and enables them again. Either way the main collider's triggered flag is cleared.
        set 
        {
            isCleaned = value;
            mainRend.enabled = !value;
            mainCollider.mainCollider.enabled = !value;
            mainCollider.isTriggerd = false;
        }
    }

    public override void ResetObjectState()
    {
        // With the reference cleared, the manager assigns an icon afresh the next time this area
        // is triggered.
        progressIcon = null;
        WholeAreaCleaned = false;

        base.ResetObjectState();
        
        mainCollider.ResetVal();
        foreach (CleaningAreaCollider c in cleaningAreaColliders)
        {
            c.ResetVal();
        }

        // Instance falls back to a scene search, which returns null when no manager exists.
        if (CleaningAreaManager.Instance != null)
        {
            CleaningAreaManager.Instance.isCleaning = false;
        }
    }


    public void UpdateProgressBar()
    {
        if (progressIcon)
        {
            progressIcon.SetProgress(GetCleanedAreaValue);
        }
    }
}
