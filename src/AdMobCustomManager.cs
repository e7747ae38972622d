/*
 * Persistent singleton that writes messages to the Unity log, each prefixed with a fixed AdMob
 * custom-event label.
 */
using UnityEngine;

public class AdMobCustomManager : CustomUnitySingletonPersistent<AdMobCustomManager>
{
	public void log(string message)
	{
		UnityEngine.Debug.Log("AdMob Custom Event: " + message);
	}
	
	public void ShowInterstitialAd(){

	}


    public void ShowBanner()
    {

    }

    public void HideBanner()
    {

    }

	protected override void Start () {

	}
}
