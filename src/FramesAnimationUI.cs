using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Plays its frames on a UI image, one every frameTime, then calls back.
/// </summary>
public class FramesAnimationUI : MonoBehaviour
{
	public ImageArray frames;
	public float frameTime = 0.1f;

	public void play(bool forward, Action onEnd)
	{
		StartCoroutine(playFrames(forward, onEnd));
	}

	IEnumerator playFrames(bool forward, Action onEnd)
	{
		int count = frames.textures.Length;
		for(int i = 0; i < count; i++)
		{
			// Forward shows 0 to the last frame, backward the last frame down to 0.
			frames.index = forward ? i : count - 1 - i;
			yield return new WaitForSeconds(frameTime);
		}

		if(onEnd != null)
		{
			onEnd();
		}
	}
}
