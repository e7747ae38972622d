using UnityEngine;

/// <summary>
/// Reads the HUD's pedals: 1 while a pedal is held, 0 otherwise.
/// </summary>
public class GameController : CustomUnitySingleton<GameController>
{
	public IsPressedButton gasPedal;
	public IsPressedButton reversePedal;

	public float throttle { get { return gasPedal.isPressed ? 1 : 0; } }

	public float reverse { get { return reversePedal.isPressed ? 1 : 0; } }
}
