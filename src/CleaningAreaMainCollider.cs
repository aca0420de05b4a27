/*
 * Detects when SandCleaner-layer colliders start and stop overlapping a whole cleaning area. It
 * reports the first entry and the last exit to the CleaningAreaManager. The count makes several
 * overlapping cleaner colliders produce only one enter and one exit.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CleaningAreaMainCollider : MonoBehaviour
{
    int sandCleanerLayer;
    int cnt;

    public bool isTriggerd;
    public Collider mainCollider;

    void Start()
    {
        sandCleanerLayer = LayerMask.NameToLayer("SandCleaner");
        mainCollider = GetComponent<Collider>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            if (cnt == 0)
            {
                isTriggerd = true;
                CleaningAreaManager.Instance.OnCleaningAreaEnter();
            }

            cnt++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            cnt--;
            // Clamping covers an exit that arrives after ResetVal zeroed the count mid-overlap;
            // that exit would otherwise leave the count at -1.
            if (cnt <= 0)
            {
                cnt = 0;
                isTriggerd = false;
                CleaningAreaManager.Instance.OnCleaningAreaExit();
            }
        }
    }

    public void ResetVal()
    {
        cnt = 0;
        isTriggerd = false;
    }
}
