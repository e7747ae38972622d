/*
 * Plays the given audio ID on enable and stops it on disable, skipping an empty ID.
 */
using UnityEngine;

public class PlayMusicOnEnable : MonoBehaviour
{
	public string audioID;
	void OnEnable()
	{
		if(!string.IsNullOrEmpty(audioID))
			AudioController.Play(audioID);
	}
		
	void OnDisable()
	{
		if(!string.IsNullOrEmpty(audioID))
			AudioController.Stop(audioID, 0.4f);
	}

}
