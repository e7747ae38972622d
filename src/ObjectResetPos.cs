/*
 * Captures local position and rotation once on wake, then restores them and zeroes any rigidbody
 * velocity each time the object is enabled.
 */
using UnityEngine;

public class ObjectResetPos : MonoBehaviour
{
	private Vector3 originalPosition;
	private Quaternion originalRotation;

	void Awake()
	{
		originalPosition = transform.localPosition;
		originalRotation = transform.localRotation;
	}

	void OnEnable()
	{
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
		if(GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
	}
}
