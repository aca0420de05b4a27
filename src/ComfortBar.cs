/*
 * Shows the comfort score as text each frame while a level is loaded, and on each vehicle load
 * keeps itself active only when the configured scoring mode is Comfort.
 */
using UnityEngine;
using ParkingGame.Gameplay;
using ParkingGame.GameConfiguration;
using ParkingGame.Scoring;

public class ComfortBar : MonoBehaviour
{
    public exSpriteFont scores;

    void Awake()
    {
        // Subscribed in Awake and kept while inactive, so a later vehicle load can reactivate the
        // object.
        GameManager.Instance.VehicleLoaded += LevelLoaded;
    }

	void OnDestroy()
	{
		if(GameManager.Instance!=null)
		{
			GameManager.Instance.VehicleLoaded -= LevelLoaded;
		}
	}

    void Update()
    {
        if (GameManager.Instance.IsLevelLoaded)
        {
            scores.text = ComfortPoints.Instance.currentPoints.ToString();

        }
    }


    void LevelLoaded()
    {
        if (GameConfigDataManager.Instance.Config.ScoringMode == ScoringMode.Comfort)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
