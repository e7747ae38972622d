/*
 * Shows the target time and a title picked by GameHud.failReasonIndex whenever the fail panel is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailPanel : MonoBehaviour {
	readonly string[] titleStrings = new string[]{"You crashed!", "Time over!", "Busted!", "Cargo Dropped!"};
	
	public Text timeTargetLabel;
	public Text titleLabel;
	
	void OnEnable()
	{
		timeTargetLabel.text = "Target Time " + UtilParking.FormatSeconds(GameHud.Instance.currentLevel.timeLevel[0]);
		// GameHud sets index 0 when health runs out and 1 when the timer expires.
		titleLabel.text = titleStrings[GameHud.Instance.failReasonIndex];
	}
}
