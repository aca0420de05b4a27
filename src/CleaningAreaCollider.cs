/*
 * Marks one patch of a cleaning area as cleaned once every SandCleaner-layer collider that entered
 * it has left again; cnt counts the current overlaps.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CleaningAreaCollider : MonoBehaviour
{
    int sandCleanerLayer;
    int cnt;
  
    public bool isCleaned;

    void Start()
    {
        sandCleanerLayer = LayerMask.NameToLayer("SandCleaner");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            cnt++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            cnt--;
            // The patch is cleaned on the last exit, not on entry, and stays cleaned until
            // ResetVal.
            if (cnt == 0)
            {
                isCleaned = true;
            }
        }
    }

    public void ResetVal()
    {
        cnt = 0;
        isCleaned = false;
    }
}
