using UnityEngine;

public class TranslatePosition : MonoBehaviour
{
    public Transform worldTarget;

    public void DisableWorldTarget()
    {
        worldTarget = null;
    }

    void LateUpdate()
    {
        if (worldTarget != null)
            transform.position = worldTarget.position;
    }
}
