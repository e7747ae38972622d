/*
 * Drives a loading screen. The background tweens in first; then the title and loading elements
 * appear and the scene loads asynchronously while the label cycles dots. When loading finishes,
 * the elements tween out in reverse order, the object deactivates and the caller's action runs.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Transition : MonoBehaviour
{
	public GameObject backGameObject;
	public GameObject titleGameObject;
	public GameObject loadGameObject;
	public Text loadLabel;
	private Action endAction;
	private string _sceneName;
	private bool isFirstTransitionDone;

	private int dotIndex;
	private Coroutine dotsCoroutine;

	public void loadScene(string sceneName, Action pEndAction)
	{
		// Activated first because coroutines cannot start on an inactive object.
		gameObject.SetActive(true);
		endAction = pEndAction;
		_sceneName = sceneName;
		Utils.playTween(backGameObject, true, (GameObject a) =>
		                {
			isFirstTransitionDone = true;
			Utils.playTween(titleGameObject, true);
			Utils.playTween(loadGameObject, true);

			StartCoroutine( LoadScene() );
		});

		dotsCoroutine = StartCoroutine( dotsAnim() );
	}
	
	private IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.5f);
        AsyncOperation async = Application.LoadLevelAsync(_sceneName);
        while (!async.isDone || !isFirstTransitionDone)
    	{
            yield return null;
        }
        dotsStop();
        yield return new WaitForSeconds(0.1f);
		Utils.playTween(loadGameObject, false);
		Utils.playTween(titleGameObject, false, (GameObject a) =>
		                {Utils.playTween(backGameObject, false, (GameObject b) =>
		                                 {gameObject.SetActive(false);if(endAction != null)endAction();});});
    }

	private IEnumerator dotsAnim()
	{
		// The loop ends by itself once the object is disabled.
		while(isActiveAndEnabled)
		{
			switch(dotIndex)
			{
			case 0:
				loadLabel.text = "Loading ";
				break;
			case 1:
				loadLabel.text = "Loading .";
				break;
			case 2:
				loadLabel.text = "Loading ..";
				break;
			case 3:
				loadLabel.text = "Loading ...";
				break;
			}
			// Cycles 0 to 3, so the label shows zero to three dots, changing every 0.15 seconds.
			dotIndex = (1+dotIndex)%4;
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	private void dotsStop()
	{
		if (dotsCoroutine != null)
		{
			StopCoroutine( dotsCoroutine );
			dotsCoroutine = null;
		}
		// Leaves the label showing three dots after loading.
		loadLabel.text = "Loading ...";
	}
}
