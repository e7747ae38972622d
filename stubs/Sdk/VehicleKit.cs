// Stands in for the vehicle kit (namespace BRIDAVEX), as RepairBtn, GameHud, Garage and PlayerCar call it:
// a car's damage (VehicleDamage), a rigidbody freeze (RigidbodyPause) and a camera that follows its target
// (VehicleCameraController). Physics is not simulated.
using UnityEngine;

namespace BRIDAVEX
{
	/// <summary>Adds up the car's hits; Repair clears them.</summary>
	public class VehicleDamage : MonoBehaviour
	{
		public float damage;

		void OnCollisionEnter(Collision collision)
		{
			damage += collision.relativeVelocity.magnitude;
		}

		public void Repair()
		{
			damage = 0;
			Engine.Print("[VehicleKit] " + name + " repaired");
		}
	}

	/// <summary>While paused, the Rigidbody is kinematic and still; its motion is kept aside and given back.</summary>
	[RequireComponent(typeof(Rigidbody))]
	public class RigidbodyPause : MonoBehaviour
	{
		private bool paused;
		private Vector3 keptVelocity;
		private Vector3 keptAngularVelocity;
		private bool keptIsKinematic;

		public bool pause
		{
			get { return paused; }
			set
			{
				if (value == paused) return;
				paused = value;
				Rigidbody body = GetComponent<Rigidbody>();
				if (value)
				{
					keptVelocity = body.velocity;
					keptAngularVelocity = body.angularVelocity;
					keptIsKinematic = body.isKinematic;
					body.velocity = Vector3.zero;
					body.angularVelocity = Vector3.zero;
					body.isKinematic = true;
				}
				else
				{
					body.isKinematic = keptIsKinematic;
					body.velocity = keptVelocity;
					body.angularVelocity = keptAngularVelocity;
				}
			}
		}
	}

	/// <summary>Each frame, after the others, stands at offset from its target and looks at it.</summary>
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
		public Vector3 offset = new Vector3(0, 3, -6);

		void LateUpdate()
		{
			if (target == null) return;
			transform.position = target.position + offset;
			transform.LookAt(target);
		}
	}
}
