using UnityEngine;
using UnityEngine.UI;

public class ButtonCommand : MonoBehaviour
{
    Button button;

    protected virtual void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(HandleClick);
    }

    protected virtual void OnDestroy()
    {
        if (button != null)
            button.onClick.RemoveListener(HandleClick);
    }

    void HandleClick()
    {
        HandlePressed(button);
    }

    protected virtual void HandlePressed(Button button)
    {
    }
}
