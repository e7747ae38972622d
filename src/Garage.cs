/*
 * Lets the player browse cars, buy locked ones with diamonds and start a level with the selected
 * car. The selection lives in DataManager.currentCar, so it stays set for PlayerCar. Each
 * navigation or purchase calls mUpdate, which refreshes the buttons, price, lock panel and camera
 * target. Cars at or past maxCars are locked.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIDAVEX;

public class Garage : CustomUnitySingleton<Garage> {
	public GameObject buyButton;
	public Text buyLabel;
	public GameObject[] carsArray;
	public GameObject garageObject;
	public GameObject leftButton;
	public GameObject lockedCarPanel;
	public GameObject menuPanel;
	public GameObject playButton;
	public GameObject rightButton;
	public VehicleCameraController vehicleCamera;

	bool isCarFree{
		get{
			// A car is playable if it is the first car, has been bought, or the platform is not
			// mobile, and it is also below maxCars.
			return (carIndex == 0 || DataManager.Instance.persistentObject.boughtCars[carIndex] || !GameManager.isMobilePlatform) && carIndex < maxCars;
		}
	}
	
	bool isCarBuyable{
		get{
			return (carIndex != 0 && !DataManager.Instance.persistentObject.boughtCars[carIndex] && GameManager.isMobilePlatform && carIndex < maxCars);
		}
	}
	
	int carIndex{
		get{
			return DataManager.Instance.currentCar;
		}
		set{
			DataManager.Instance.currentCar = value;
		}
	}

	int carPrice{
		get{
			return LocalDataManager.Instance.localData.localItemsSettings.carSkinsPrices[carIndex].priceDiamonds;
		}
	}
	
	public int maxCars{
		get{
			// With gameUpdateLevel 1 this gives 17 cars, capped at the length of carsArray.
			return Mathf.Clamp(15 + 2 * LocalDataManager.Instance.localData.gameUpdateLevel, 0, carsArray.Length);
		}
	}
	
	protected override void Start()
	{
		playButton.GetComponent<Button>().onClick.AddListener(clickNext);
		buyButton.GetComponent<Button>().onClick.AddListener(clickBuy);
		leftButton.GetComponent<Button>().onClick.AddListener(clickLeft);
		rightButton.GetComponent<Button>().onClick.AddListener(clickRight);
	}
	
	void OnEnable()
	{
		UserInterface.Instance.setPanelEnabled();
        UserInterface.Instance.setBasePanel(menuPanel);
		garageObject.SetActive(true);
		
		for(int i = 0; i < carsArray.Length; i++)
		{
			// Only the selected car is visible.
			carsArray[i].SetActive(i == carIndex);
		}

		mUpdate();
	}
	
	void OnDisable(){
		if(garageObject != null){
			garageObject.SetActive(false);
		}
	}
	
	void clickNext()
	{
		if(isCarFree)
		{
            UserInterface.Instance.changeScreen(ScreenName.Game);
		}
	}
	
	void clickRight()
	{
		// Browsing can reach cars past maxCars; mUpdate then shows the lock panel and hides the
		// play and buy buttons.
		if(carIndex < carsArray.Length - 1)
		{
			carsArray[carIndex].SetActive(false);
			carsArray[++carIndex].SetActive(true);
			mUpdate();
		}
	}
	void clickLeft()
	{
		if(carIndex > 0)
		{
			carsArray[carIndex].SetActive(false);
			carsArray[--carIndex].SetActive(true);
			mUpdate();
		}
	}
	void mUpdate()
	{
		DataManager.Instance.currentCar = carIndex;
		leftButton.SetActive(carIndex != 0);
		rightButton.SetActive(carIndex != carsArray.Length - 1);
		
		buyButton.SetActive(isCarBuyable);
		// The price label is set even when the buy button is hidden.
		buyLabel.text = "Buy for " + carPrice;
		
		playButton.SetActive(isCarFree);

		lockedCarPanel.SetActive(carIndex >= maxCars);

		vehicleCamera.target = carsArray[carIndex].transform;
	}
	
	void clickBuy()
	{
		// With too few diamonds the store panel opens instead.
		if(DataManager.Instance.persistentObject.diamonds >= carPrice)
		{
			DataManager.Instance.persistentObject.diamonds -= carPrice;
			AnalyticsManager.Instance.SendEventHit("BuyNewSkin", new System.Collections.Generic.Dictionary<string, object>{{"Index", "_"+carIndex}, {"Value", carPrice}} );
			DataManager.Instance.persistentObject.boughtCars[carIndex] = true;
			mUpdate();
		}
		else
		{
            UserInterface.Instance.goToPanel(UserInterface.Instance.storePanel);
		}
	}
}
