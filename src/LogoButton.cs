using UnityEngine;

/// <summary>
/// Holds no behaviour, and its Start does nothing.
/// </summary>
public class LogoButton : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
}
