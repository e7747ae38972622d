/*
 * Sets up the level-complete panel each time it is enabled, using timing and star results from
 * GameHud and the last-level flag from DataManager. On a normal level it shows the target and
 * mission times and animates the earned stars. On the last level it shows a game-finished message
 * and the reset button instead of continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompletePanel : BaseUIButtonScript {
	public GameObject continueButton;
	public GameObject resetButton;
	public Text timeMissionLabel;
	public Text timeTargetLabel;
	public GameObject[] tweenStars;
	
	void OnEnable()
	{
		if(GameHud.Instance.currentLevel == null)
			return;

		if(DataManager.Instance.isLastLevel == false)
		{
			timeTargetLabel.text = "Target Time " + UtilParking.FormatSeconds(GameHud.Instance.currentLevel.timeLevel[0]);
			timeMissionLabel.text = "Mission Time " + UtilParking.FormatSeconds(GameHud.Instance.levelTime);

			for(int i = 0; i < tweenStars.Length; i++)
			{
				// Stars start at zero scale so the tween grows them in; stars at or past
				// finalStars stay hidden.
				tweenStars[i].transform.localScale = Vector3.zero;
				Utils.setActiveTween(tweenStars[i], i < GameHud.Instance.finalStars, true);
			}
		}

		continueButton.SetActive(!DataManager.Instance.isLastLevel);
		resetButton.SetActive(DataManager.Instance.isLastLevel);

		if(DataManager.Instance.isLastLevel)
		{
			timeTargetLabel.text = "Congratulation, you finished the game!";
			timeMissionLabel.text = "Check out out other games!";
		}
	}
}
