using UnityEngine;

namespace BRIDAVEX
{
	/// <summary>
	/// Adds an impuls. Good for explosive entities.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.Rigidbody))]
	public class RigidbodyImpulse : MonoBehaviour
	{
		/// <summary>
		/// Reference to the component's rigidbody.
		/// </summary>
		private UnityEngine.Rigidbody m_rigidbody;
		
		/// <summary>
		/// The velocity.
		/// </summary>
		public float velocity = 6f;
		
		/// <summary>
		/// The impulse direction.
		/// </summary>
		public Vector3 direction = Vector3.up;

		/// <summary>
		/// The key to hit to add the impulse.
		/// </summary>
		public KeyCode key = KeyCode.E;



		/// <summary>
		/// Raises the enable event.
		/// </summary>
		private void OnEnable()
		{
			//	obtain the rigidbody component
			m_rigidbody = GetComponent<UnityEngine.Rigidbody>();
		}

		
		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update()
		{
			///	if the key is pressed
			if (Input.GetKeyDown(key))
			{
				///	add impulse
				m_rigidbody.AddForce(direction.normalized * velocity, ForceMode.VelocityChange);
			}
		}
	}
}
