using UnityEngine;

public class JetEngine : MonoBehaviour {
	public float maxParam;
	public float minParam;
	public float maxSize;				// Particles Size Max Publc
	public float minSize;				// Particles Size Min Public
	private float timeParam = 2.0f;
	public float speed = 3.0f;
	
	
	// Use this for initialization
	void Start () {
		// Inspector values for both sizes are replaced here by the emitter's own sizes.
		maxSize = gameObject.GetComponent<EllipsoidParticleEmitter>().maxSize;
		minSize = gameObject.GetComponent<EllipsoidParticleEmitter>().minSize;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

	
	/// <summary>
	/// Uses a fixed size of 1, not the sizes read in Start.
	/// </summary>
	public void particlesOn () {
		gameObject.GetComponent<EllipsoidParticleEmitter>().maxSize = 1.0f;
		gameObject.GetComponent<EllipsoidParticleEmitter>().minSize = 1.0f;

		
	}
	
	
	/// <summary>
	/// Hides exhaust by shrinking particles to zero; emission is untouched.
	/// </summary>
	public void particlesOff () {
		
		gameObject.GetComponent<EllipsoidParticleEmitter>().maxSize = 0;
		gameObject.GetComponent<EllipsoidParticleEmitter>().minSize = 0;
	
	}
	
}
