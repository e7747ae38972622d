/*
 * Marks a checkpoint or parking place; setFocus sets its AlphaCollector alpha to 1, activates it,
 * and shows either the focus or the disabled child.
 */
using UnityEngine;

public class ParkingSpot : MonoBehaviour
{
    public enum ParkingSpotType
    {
        CheckPoint,
        ParkingPlace
    };

    public ParkingSpotType type;

    public GameObject focusGameObject;
    public GameObject disabledGameObject;

    public void setFocus(bool value)
    {
		GetComponent<AlphaCollector>().alpha = 1;
        gameObject.SetActive(true);
        focusGameObject.SetActive(value);
        disabledGameObject.SetActive(!value);
    }
}
