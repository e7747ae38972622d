/*
 * On enable, shows only the car skin matching DataManager.currentCar, stores it as currentSkin,
 * and points the camera at it.
 */
using UnityEngine;
using BRIDAVEX;

public class PlayerCar : MonoBehaviour {
	public CarSkinElement[] cars;

	public VehicleCameraController camera;

	internal CarSkinElement currentSkin;

	void OnEnable()
	{
		currentSkin = cars[DataManager.Instance.currentCar];
		for(int i = 0; i < cars.Length; i++)
		{
			cars[i].gameObject.SetActive(i == DataManager.Instance.currentCar);
		}

		camera.target = currentSkin.transform;
	}
}
