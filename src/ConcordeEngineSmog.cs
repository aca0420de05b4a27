/*
 * On game start plays the engine-start particles, starts the smog 0.6 s later, then every frame
 * matches smog start speed to the plane's speed; Instance finds the component lazily.
 */
using UnityEngine;
using ParkingGame.Gameplay;

public class ConcordeEngineSmog : MonoBehaviour {

	private static ConcordeEngineSmog instance;
	public ParticleSystem smog;
	public ParticleSystem startEngine;

    private bool isShow;

	public static ConcordeEngineSmog Instance
	{
		get 
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(ConcordeEngineSmog)) as ConcordeEngineSmog;
			}
			return instance;
		}
	}

	private void Start()
	{
        GameManager.Instance.GameStarted += HandleGameStarted;
    }

    private void HandleGameStarted()
    {
        isShow = true;
        startEngine.Play();
        Invoke("StartEngine", 0.6f);
    }

    void StartEngine()
    {
        smog.startSpeed = 1;
        smog.startSize = 0.1f;
        smog.Play();
    }

    private void Update()
    {
        if (isShow)
        {
            // Runs every frame once the game starts, so the speed of 1 set in StartEngine lasts at
            // most one frame.
            smog.startSpeed = FlyScript.speedAirPlane;
            smog.startSize = 0.1f;
        }
    }
}
