using UnityEngine;

/// <summary>
/// Empty marker; PoliceCarContainer uses it to find police cars among its children.
/// </summary>
public class PoliceCar : MonoBehaviour {
}
