/*
 * On click, logs an analytics event with the screen name and button index. It then opens the
 * cross-promotion panel on mobile, or otherwise passes the screen name to the web manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoreGamesButton : BaseUIButtonScript
{

	public enum mZones {preloader, titleScreen, mapSelect, garage, tutorial, game, endScreen, failScreen, completeScreen};
	public mZones zone;
	public int index;

	/// <summary>
	/// Indexed by the mZones value, so its order must match the enum.
	/// </summary>
	private readonly string[] zones = {"Preloader", "TitleScreen", "MapSelect", "Garage", "Tutorial", "InGame", "EndScreen", "FailScreen", "CompleteScreen"};

	protected override void OnClick()
	{
		base.OnClick();

		AnalyticsManager.Instance.SendEventHit("ClickMoreGamesButton", new Dictionary<string, object>{{"Zone", zones[(int)zone]}, {"Index", "_"+index}});
		if(GameManager.isMobilePlatform)
		{
			UserInterface.Instance.goToPanel(UserInterface.Instance.crosspromotionPanel);
		}
		else
		{
			WebManager.Instance.moreGamesClick(zones[(int)zone]);
		}
	}
}
