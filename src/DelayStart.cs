/*
 * Runs a start countdown. When the vehicle loads, it locks driving and shows red lights. When the
 * level loads, a coroutine counts down once per second, then shows green lights and "GO!", unlocks
 * driving, and clears the display a second later.
 */
using UnityEngine;
using System.Collections;
using ParkingGame;
using CyroRex;
using ParkingGame.Gameplay;

public class DelayStart : MonoBehaviour {

	public exSpriteFont number;
	public int timeToStart = 3;
	public GameObject[] GreenLights, RedLights, LightFrames;
	Color greenCol = new Color(0f, 1f, 0f), redCol = new Color(1f, 0f, 0f);
	Car car;

	void Awake () {
		GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
		GameManager.Instance.LevelLoaded += HandleLevelLoaded;
		number.text = string.Empty;
	}

	void HandleLevelLoaded ()
	{
		// Stopping the countdown first keeps a repeated level load from running two countdowns at
		// once.
		StopCoroutine("WaitForStart");
		StartCoroutine("WaitForStart");
	}

	void HandleVehicleLoaded ()
	{
		car = FindObjectOfType(typeof(Car)) as Car;
		car.CanDrive = false;
		foreach(GameObject light in RedLights)
			light.SetActive(true);
		foreach(GameObject light in GreenLights)
			light.SetActive(false);
		foreach(GameObject light in LightFrames)
			light.SetActive(true);
	}

	void OnDestroy()
	{
		if(GameManager.Instance)
		{
			GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
			GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
		}
	}

	IEnumerator WaitForStart()
	{

		number.topColor = number.botColor = redCol;
		yield return new WaitForSeconds(1f);

		// The countdown turns off red light i-1 each second. With the default of 3, indexes 2, 1
		// and 0 go out in turn, so RedLights needs at least timeToStart entries.
		for(int i = timeToStart; i > 0;)
		{
			number.text = i.ToString();
			RedLights[i - 1].SetActive(false);
			yield return new WaitForSeconds(1f);
			i--;
		}

		number.topColor = number.botColor = greenCol;

		number.text = "GO!";
		GreenLights[0].SetActive(true);
		GreenLights[1].SetActive(true);
		GreenLights[2].SetActive(true);
		car.CanDrive = true;
		Debug.Log(car.Drivetrain.gear);
		yield return new WaitForSeconds(1f);
		LightFrames[0].SetActive(false);
		LightFrames[1].SetActive(false);
		LightFrames[2].SetActive(false);
		number.text = string.Empty;

	}

}
