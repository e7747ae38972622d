/*
 * Tweens an AlphaCollector's alpha between from and to. Start works out the two endpoints, and
 * TweenMain calls OnUpdate with a factor that is linearly interpolated between them. The static
 * Tween helpers set up the component on a GameObject, set the endpoints and call Start directly.
 */
using UnityEngine;

[RequireComponent(typeof(AlphaCollector))]
public class TweenAlphaCollector : UnityEngine.UI.TweenMain
{
	[Range(0,1)]
	public float from;
	[Range(0,1)]
	public float to;

	float _from, _to;
	public AlphaCollector _alphaCollector;
    
	/// <summary>
	/// Fetches the AlphaCollector lazily on first use and caches it.
	/// </summary>
	public AlphaCollector alphaCollector { get { return _alphaCollector ?? (_alphaCollector = GetComponent<AlphaCollector>()); } }
    
    public float value {
			get
			{
				return alphaCollector.alpha;
			}
			set 
			{
				alphaCollector.alpha = value;
			}
	}

	/// <summary>
	/// Fixes the endpoints once. With fromOffset or toOffset set, that endpoint is relative to the
	/// current alpha, so a current value of 0.5 with to at 0.25 ends at 0.75.
	/// </summary>
	protected override void Start ()
	{
		if (fromOffset)
		{
			_from = value + from;
		}
		else
		{
			_from = from;
		}
		if (toOffset)
		{
			_to = value + to;
		}
		else
		{
			_to = to;
		}
	}
	
	override protected void OnUpdate (float factor, bool isFinished)
	{
		value = Mathf.Lerp (_from, _to, factor);
	}
	
	public override void ToCurrentValue ()
	{
		to = value;
	}
	
	public override void FromCurrentValue ()
	{
		from = value;
	}

	
	/// <summary>
	/// Tweens from the current alpha to the target. Start is called here so _from and _to are ready
	/// before the first update.
	/// </summary>
	static public TweenAlphaCollector Tween (GameObject go, float duration, float alpha, UnityEngine.Events.UnityAction finished = null)
	{
        var comp = Tween<TweenAlphaCollector>(go, duration, finished);
        comp.from = comp.value;
        comp.to = alpha;
        comp.Start();
        return comp;
    }

    static public TweenAlphaCollector Tween (GameObject go, float duration, float fromVal, float toVal, UnityEngine.Events.UnityAction finished = null)
	{
		return Tween (go, duration, fromVal, toVal,  UnityEngine.UI.TweenMain.Style.Once, UnityEngine.UI.TweenMain.Method.Linear, finished);
	}
	
	static public TweenAlphaCollector Tween (GameObject go, float duration, float fromVal, float toVal, 
	    UnityEngine.UI.TweenMain.Style style, UnityEngine.UI.TweenMain.Method method,
	                               UnityEngine.Events.UnityAction finished = null)
	{
		TweenAlphaCollector comp = Tween<TweenAlphaCollector>(go, duration, style, method, finished);
		comp.from = fromVal;
		comp.to = toVal;
		comp.Start ();
		return comp;
	}
}
