/*
 * On Awake and each enable, activates its object in sandbox mode when ActiveInSandbox is true, and
 * outside sandbox mode when it is false.
 */
using UnityEngine;
using Settings;
using ParkingGame;

public class ToggleObjectInSandboxMode : MonoBehaviour
{

    public bool ActiveInSandbox;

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
        if (GameSettings.Instance.levelSettings.IsModeSandbox())
        {
            gameObject.SetActive(ActiveInSandbox);
        }
		else
			gameObject.SetActive(!ActiveInSandbox);
    }
}
