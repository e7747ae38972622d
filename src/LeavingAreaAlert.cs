/*
 * Warns while an object tagged "plane" is inside this trigger: alertImage shows and alertSound
 * plays each second until it exits, and enabling or disabling the component stops the alarm and
 * hides the image.
 */
using UnityEngine;

public class LeavingAreaAlert : MonoBehaviour {

	public AudioClip alertSound;
	public GameObject alertImage;
	
	void Awake(){
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable(){
		CancelInvoke("alarmOn");
		alertImage.SetActive(false);
	}
	
	
	void OnDisable(){
		CancelInvoke("alarmOn");
		alertImage.SetActive(false);
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == "plane"){
			// Entry is ignored while this object's AudioSource is still playing.
			if(this.GetComponent<AudioSource>().isPlaying){
				return;}
			
			alertImage.SetActive(true);
			 InvokeRepeating("alarmOn", 0f, 1f); 
		}
	}
	
		void OnTriggerExit(Collider col){
		if(col.tag == "plane"){
			CancelInvoke("alarmOn");
			alertImage.SetActive(false);
		}
	}
	
	
	public void alarmOn(){
		this.GetComponent<AudioSource>().PlayOneShot(alertSound);

	}
	
	
}
