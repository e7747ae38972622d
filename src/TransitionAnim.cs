/*
 * The intro tweens the background in, then the title, and calls back once the title finishes. The
 * outro hides both, tells the user interface the transition has ended and deactivates the object.
 */
using UnityEngine;
using System;

public class TransitionAnim : MonoBehaviour
{
	public GameObject backGameObject;
	public GameObject titleGameObject;

	// Use this for initialization
	void Start () {
	
	}
	
	public void startTransition(Action callBack)
	{
		Utils.setVisible(gameObject);
		Utils.playTween(backGameObject, true, (GameObject a) =>
		                {
			Utils.playTween(titleGameObject, true, (GameObject b) =>
			                {callBack();});});
	}

	public void endTransitionAnim()
	{
		Utils.playTween(titleGameObject, false);
		Utils.playTween(backGameObject, false, (GameObject a) =>
		                {
			UserInterface.Instance.endTransition();
			gameObject.SetActive(false);
		}, true, 0.7f);
	}
}
