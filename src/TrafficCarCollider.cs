using UnityEngine;

/// <summary>
/// Placeholder with empty Start and Update methods.
/// </summary>
public class TrafficCarCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
