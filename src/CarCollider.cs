/*
 * Counts a crash against the player when the car body hits a solid, non-fragile object faster than
 * 2 units per second during play. After each counted hit the component switches itself off for a
 * while, so one impact is reported only once.
 */
using UnityEngine;
using BRIDAVEX;
using System.Collections;

public class CarCollider : MonoBehaviour {

    private const float MIN_VELOCITY_VALUE = 2f;

    private bool isWaiting;
    
    private CarCollider carCollider;

    private void Start(){
        carCollider = GetComponent<CarCollider>();
    }
    
	void OnCollisionEnter(Collision collision){
        // A disabled MonoBehaviour still receives collision callbacks, so the enabled check is
        // what enforces the cooldown; hits outside the Game state are ignored.
        if(enabled && GameHud.Instance.currentState == GameHud.ParkingState.Game){

            float velocity = collision.relativeVelocity.magnitude;
            
            if(collision.contacts.Length > 0){
                ContactPoint contact = collision.contacts[0];

                // Only the first contact is examined, and hits on wheels, triggers and
                // FrailPackage objects are excluded. At a relative speed of exactly 2 the hit is
                // not counted.
                if(!(contact.thisCollider is WheelCollider) && !contact.otherCollider.isTrigger && contact.otherCollider.gameObject.GetComponent<FrailPackage>() == null && velocity > MIN_VELOCITY_VALUE){
                    GameHud.Instance.onPlayerCollision();
                    // Disables this component for 3.5 seconds, and the enabled check above then
                    // drops repeated hits from the same crash.
                    StartCoroutine(Wait());
                }
            }
        }
	}

    private IEnumerator Wait(){
        // carCollider is this same component, so switching it off also makes the enabled check
        // above fail.
        carCollider.enabled = false;
        yield return new WaitForSeconds(3.5f);
        carCollider.enabled = true;
    }
}
