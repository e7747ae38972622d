/*
 * Tracks whether a pointer is held down on the button; the flag is cleared whenever the component
 * is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IsPressedButton : BaseUIButtonScript {

	internal bool isPressed;

	void OnEnable()
	{
		isPressed = false;
	}

	void OnDisable()
	{
		isPressed = false;
	}
	
	public override void OnPointerDown (PointerEventData eventData)
	{
		if (enabled) isPressed = true;
	}

	public override void OnPointerUp (PointerEventData eventData)
	{
		if (enabled) isPressed = false;
	}
}
