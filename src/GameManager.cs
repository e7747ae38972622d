using UnityEngine;

public static class GameManager
{
	/// <summary>
	/// True on Android and iPhone.
	/// </summary>
	public static bool isMobilePlatform
	{
		get
		{
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}
}
