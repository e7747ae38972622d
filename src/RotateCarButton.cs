/*
 * Spins a car model about the vertical axis. While dragging, it follows horizontal finger
 * movement; after release it turns at a default rate plus momentum built up from the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateCarButton : BaseUIButtonScript, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	private bool isPressed;

	public Transform carTransform;

	private Vector2 currentTouch, touchPosition;

	public float sensitivity = 0.1f;

	public float speedDefault = 0.6f;

	private float speed;

	[Range(0, 1)]
	public float speedDamp = 0.96f;

	public float speedMultiply = 0.03f;

	void Start () 
	{
	
	}
	
	void Update ()
	{
		// Momentum decays each frame; at 0.96 it falls to about a third after 27 frames.
		speed *= speedDamp;
		if(isPressed)
		{
			// At the default 0.1, a 10-pixel horizontal drag turns the car 1 degree.
			carTransform.Rotate(Vector3.up, -sensitivity * (currentTouch.x - touchPosition.x));

			speed += (currentTouch.x - touchPosition.x);

			touchPosition = currentTouch;
		}
		else
		{
			carTransform.Rotate(Vector3.up, -speedDefault - speed * speedMultiply);
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isPressed = true;
		touchPosition = currentTouch = eventData.position;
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
