/*
 * Chains callbacks: the frame animation's callback starts a tween on its object, and that tween's
 * callback navigates to GameScene.
 */
using UnityEngine;

public class SimpleAnimationPreloader : MonoBehaviour
{

	public FramesAnimationUI animationObject;

	void Start()
	{
		animationObject.play(true, () => 
		                     {
			Utils.playTween(animationObject.gameObject, true, (GameObject a) =>
			                {
				TransitionManager.Instance.navigateToScene("GameScene");
			});
		});
	}
}
