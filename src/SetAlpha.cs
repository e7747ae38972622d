/*
 * Applies alpha to this object's CanvasGroup or Graphic in Awake, and again on each enable while
 * onEnable is true.
 */
using UnityEngine;

public class SetAlpha : MonoBehaviour
{
    [Range(0, 1)]
    public float alpha;

    public bool onEnable = true;
    void Awake ()
	{
        Utils.SetUIAlpha(gameObject, alpha);
	}

    void OnEnable()
    {
        if(onEnable)
        {
            Utils.SetUIAlpha(gameObject, alpha);
        }
    }
}
