/*
 * Deactivates each listed object on wake, skipping null entries.
 */
using UnityEngine;

public class SetDisabledChildren : MonoBehaviour
{
	public GameObject[] childrenGameObjects;
	// Use this for initialization
	void Awake()
	{
		foreach (var child in childrenGameObjects) 
		{
			if(child != null)child.SetActive(false);
		}
	}
}
