using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parking progress bar and its "Wait for N seconds" label; GameHud.closeToPark sets both.
/// </summary>
public class ParkingBar : MonoBehaviour
{
	public Slider progressBar;
	public Text timerLabel;
}
