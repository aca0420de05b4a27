/*
 * Keeps a label showing the current game mode, using a matching display name from displayNames or
 * else the enum name, set on Start and on each GameModeChanged.
 */
using System;
using System.Linq;
using UnityEngine;
using Settings;

public class SetGameModeName : MonoBehaviour
{
    public Label label;

    /// <summary>
    /// Falls back to a Label on the same object when none is assigned, and caches it.
    /// </summary>
    private Label Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<Label>();
            }
            return label;
        }
    }

    public GameModeDisplay[] displayNames;

    void Start()
    {
        GameSettings.Instance.levelSettings.GameModeChanged += HandleGameModeChanged;
        HandleGameModeChanged(GameSettings.Instance.levelSettings.GameMode);
    }

    private void OnDestroy()
    {
        GameSettings.Instance.levelSettings.GameModeChanged -= HandleGameModeChanged;
    }

    void HandleGameModeChanged(GameMode gameMode)
    {
        // The first matching entry wins when a mode is listed more than once.
        var item = displayNames.FirstOrDefault(x => x.gameMode == gameMode);
        if (item == null)
            Label.Text = gameMode.ToString();
        else
            Label.Text = item.displayName;
    }
    
    [System.Serializable]
    public class GameModeDisplay
    {
        public GameMode gameMode;
        public string displayName;
    }
}
