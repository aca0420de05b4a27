/*
 * On each vehicle load, sets a label to the level number when the level name reduces to digits
 * once "level" is removed, and to the raw name otherwise.
 */
using System;
using UnityEngine;
using ParkingGame.Gameplay;
using Settings;

public class SetLevelName : MonoBehaviour
{
    public Label label;

	private Label Label{
		get{
            if (label == null)
            {
                label = GetComponent<Label>();
            }
			return label;
		}
	}


    void Start()
    {
		GameManager.Instance.VehicleLoaded += HandleLevelLoaded;
    }

	void OnDestroy()
	{
		if(GameManager.Instance)
		{
			GameManager.Instance.VehicleLoaded -= HandleLevelLoaded;
		}
	}

	void HandleLevelLoaded()
    {

        int levelNumber;
        // "level12" gives 12 and "level007" gives 7; Replace is case-sensitive, so "Level5" does
        // not parse and is shown as it is.
        if (Int32.TryParse(GameSettings.Instance.levelSettings.LevelName.Replace("level", string.Empty), out levelNumber))
        {
            Label.Text = levelNumber.ToString();
        }
        else
        {
            Label.Text = GameSettings.Instance.levelSettings.LevelName;
        }
    }
}
