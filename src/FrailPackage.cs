using UnityEngine;

/// <summary>
/// Empty marker; CarCollider costs no heart for a hit on an object carrying it (cargo).
/// </summary>
public class FrailPackage : MonoBehaviour {
}
