using UnityEngine;

/// <summary>
/// Empty marker of one car skin; PlayerCar shows the current one, and its object carries the
/// skin's VehicleDamage and RigidbodyPause.
/// </summary>
public class CarSkinElement : MonoBehaviour {
}
