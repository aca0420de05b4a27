/*
 * Scales a braking bar sprite's width with currentValue each frame, but only while the game
 * manager holds a vehicle.
 */
using UnityEngine;

public class BrakingMeter : MonoBehaviour
{
    public exSprite brakingBar;

    public float currentValue;
    float _smoothValue;

    public bool smooth = true;
    public float smoothTime = 0.15f;

    void Update()
    {
        if (ParkingGame.Gameplay.GameManager.Instance.Vehicle == null)
        {
            return;
        }

        if (brakingBar != null)
        {
            UpdateBar();
        }

    }

    void UpdateBar()
    {
        // A value of 0.5 gives width 251, and 1 gives the full 502.
        brakingBar.width = currentValue * 502;
    }

}
