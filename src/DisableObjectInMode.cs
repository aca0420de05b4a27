/*
 * Deactivates its game object when the current level's game mode matches any listed mode, checked
 * on Awake and on each enable.
 */
using UnityEngine;
using Settings;

public class DisableObjectInMode : MonoBehaviour
{
    public GameMode[] gameMode;

    private void Awake()
    {
        SetObjectState();
    }

    private void OnEnable()
    {
        SetObjectState();
    }

    private void SetObjectState()
    {
        // An empty list leaves the object active.
        for (int i = 0; i < gameMode.Length; i++)
        {
            if (GameSettings.Instance.levelSettings.GameMode == gameMode[i])
            {
                gameObject.SetActive(false);
                break;
            }
        }
    }
}
