/*
 * Keeps an arrow floating above the player's car that points at the current parking spot.
 */
using UnityEngine;

public class ParkingManager : MonoBehaviour {
	public PlayerCar playerCar;
	public GameObject arrowCarPrefab;
	GameObject arrowCar;
	Vector3 ARROW_OFFSET = new Vector3(0, 4, 0);
	
	void Start () {
	
	}
	
	void Update () {
		updateArrow();
	}

	void updateArrow()
	{
		// The arrow is created from the prefab on the first frame and positioned from the next
		// frame on.
		if(arrowCar != null)
		{
			// The arrow is hidden within 5 units of the spot.
			arrowCar.SetActive(Vector3.Distance(playerCar.currentSkin.transform.position, LevelContainer.Instance.currentLevel.currentSpot.transform.position) > 5.0f);
			arrowCar.transform.position = playerCar.currentSkin.transform.position + ARROW_OFFSET;
			// Looks at the spot at the arrow's own height, so the arrow stays level.
			arrowCar.transform.LookAt(new Vector3(LevelContainer.Instance.currentLevel.currentSpot.transform.position.x, arrowCar.transform.position.y, LevelContainer.Instance.currentLevel.currentSpot.transform.position.z));
		}
		else if(arrowCarPrefab != null)
		{
			arrowCar = (GameObject)Instantiate(arrowCarPrefab);
		}
	}

}
