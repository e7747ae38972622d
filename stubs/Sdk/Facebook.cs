// Stands in for the Facebook plug-in (SPFacebook, FBResult) and its share helper (SPShareUtility), as
// SocialManager calls them. Sign-in is not rebuilt: Init and Login succeed on this machine.
using System;
using UnityEngine;

/// <summary>The answer of a login; the game reads nothing from it.</summary>
public class FBResult
{
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	public event Action OnInitCompleteAction;
	public event Action<bool> OnFocusChangedAction;
	public event Action<FBResult> OnAuthCompleteAction;

	public bool IsInited { get; private set; }
	public bool IsLoggedIn { get; private set; }

	public void Init()
	{
		IsInited = true;
		Engine.Print("[Facebook] initialised");
		if (OnInitCompleteAction != null) OnInitCompleteAction();
	}

	public void Login()
	{
		IsLoggedIn = true;
		Engine.Print("[Facebook] logged in");
		if (OnAuthCompleteAction != null) OnAuthCompleteAction(new FBResult());
	}
}

public static class SPShareUtility
{
	public static void TwitterShare(string status)
	{
		Engine.Print("[Twitter] share: " + status);
	}
}
