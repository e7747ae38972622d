/*
 * Turns a UI wheel by dragging around its centre, clamped to ±180 degrees. It reports steering
 * from -1 to 1 only while held, and eases back toward zero once released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SteeringWheelScript : BaseUIButtonScript, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	const float MAX_ROTATION = 180;

	internal bool isPressed;

	private float angleDelta;

	private float zRotValue;

	private Vector2 currentTouch;

	public float dampSpeed = 0.88f;

	/// <summary>
	/// The sign is flipped, so a wheel at +90 degrees reads -0.5.
	/// </summary>
	public float value { get { return isPressed ? -zRotValue / MAX_ROTATION : 0; } }

	void Start () 
	{}

	void OnEnable()
	{
		isPressed = false;
	}
	
	void OnDisable()
	{
		isPressed = false;
	}

	void Update () 
	{
		if (isPressed)
		{
			zRotValue += Utils.ShortAngleDifDeg(angleDelta + CurrentTouchAngle, zRotValue);
			if(zRotValue < -MAX_ROTATION)
			{
				// At a limit, the grab offset is rebased on the current touch, so reversing the
				// drag takes effect at once.
				angleDelta = transform.eulerAngles.z - CurrentTouchAngle;
				zRotValue = -MAX_ROTATION;
			}
			else if(zRotValue > MAX_ROTATION)
			{
				angleDelta = transform.eulerAngles.z - CurrentTouchAngle;
				zRotValue = MAX_ROTATION;
			}
		}
		else
		{
			// Once released, the angle shrinks by 12% each frame at the default 0.88.
			zRotValue *= dampSpeed;
		}
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, zRotValue);
	}

	private float CurrentTouchAngle
	{
		get {return Mathf.Rad2Deg * Mathf.Atan2((transform.position.y - currentTouch.y), (transform.position.x - currentTouch.x));}
	}
	
	public void OnBeginDrag(PointerEventData eventData) 
	{
		isPressed = true;
		currentTouch = eventData.position;
		// Records the offset between the wheel and finger angles, so the wheel turns relative to
		// where it was grabbed.
		angleDelta = transform.eulerAngles.z - CurrentTouchAngle;
	}  

	public void OnDrag(PointerEventData eventData)
	{
		currentTouch = eventData.position;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isPressed = false;
	}    
}
