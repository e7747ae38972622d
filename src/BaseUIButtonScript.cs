using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the game's touch buttons: pointer down and up reach the overrides, and a click reaches
/// OnClick.
/// </summary>
public class BaseUIButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	public virtual void OnPointerDown(PointerEventData eventData)
	{
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		OnClick();
	}

	protected virtual void OnClick()
	{
	}
}
