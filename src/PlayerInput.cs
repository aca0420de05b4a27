using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public enum InputActions
    {
        GearUp,
        GearDown
    }

    private static PlayerInput _instance;

    public static PlayerInput Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<PlayerInput>();
            return _instance;
        }
    }

    public event System.Action<InputActions, object[]> ActionInputRegistered;

    public void RegisterInput(InputActions action, params object[] parameters)
    {
        if (ActionInputRegistered != null)
            ActionInputRegistered(action, parameters);
    }
}
