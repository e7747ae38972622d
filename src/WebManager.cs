/*
 * Opens outbound links for a more-games button and a cobrand logo. Three parallel static arrays
 * are looked up by the numeric value of the Cobrands enum.
 */
using UnityEngine;

public class WebManager : CustomUnitySingletonPersistent<WebManager> {
	
	/// <summary>
	/// cobrandUrls, cobrandSpriteName and cobrandName each hold eleven entries in enum order, so
	/// (int)cobrand selects the matching entry in each.
	/// </summary>
	public static string[] cobrandUrls = {string.Empty,"http://www.dailyfreegames.com/","http://gamesfree.com/",
	                                      "http://www.gamesxl.com/","http://www.freeonlinegames.com/","http://jsoftj.com/",string.Empty,
										"http://www.nowgamez.com/","http://trochoivui.com/","http://www.y8.com/", "http://www.kibagames.com/"};
	
	public static string[] cobrandSpriteName = {string.Empty,"DAILYFREEGAMES","GAMESFREE","GAMESXL",string.Empty,"JSOFTJ", string.Empty,
											"NOWGAMEZ","TROCHOIVUI","Y8", "KibaGames"};
	
	public static string[] cobrandName = {"SIMPLE","DAILYFREEGAMES","GAMESFREE","GAMESXL","FOG","JSOFTJ","MYPLAYYARD","NOWGAMEZ",
											"TROCHOIVUI", "Y8", "KibaGames"};
	
	public enum Cobrands {simple,dailyfreegames,gamesfree,gamesxl,fog,jsoftj,myPlayYard,nowgamez,trochoivui, y8, kibaGames};
	
	public string moreGamesUrl;
	public string gameName;
	public Cobrands cobrand;
	
	protected override void Start () {
	
	}
	
	public void moreGamesClick(string gameZone) {
		// The campaign label is "simple" only for Cobrands.simple; every other cobrand gives
		// "cobrand".
		string campaign = cobrand == Cobrands.simple?"simple":"cobrand";
		// gameZone is joined to the campaign label with a pipe. For example, cobrand y8 and zone
		// menu give utm_content=cobrand|menu.
		Utils.OpenURL(moreGamesUrl+"?utm_campaign="+ gameName +"&utm_source=' + window.location.hostname.replace('www','') + '&utm_medium=game_referral&utm_content="+ campaign+"|"+gameZone);
	}
	
	public void cobrandClick() {
		// The enum cast picks the URL, so this depends on the arrays staying in enum order.
		Utils.OpenURL(cobrandUrls[(int)cobrand]);
	}
}
