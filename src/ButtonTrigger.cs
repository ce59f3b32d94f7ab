using UnityEngine;

public class ButtonTrigger : MonoBehaviour {

	public GameObject myTarget;//Objekt das ausgelöst wird
	public GameObject secTarget;//Hilfsvariable. Objekt, das auf ein anderes animation zugreifen muss (bei reset)
	public GameObject jointBreak;
	public GameObject hingeMotor;
	bool done=false;//ändert sich sobald Aktion ausgelöst ist zu true
	bool played=false;//true once the Animation fallback has played

	

	/// <summary>
	/// Only colliders tagged "Button" act; the joint break and the Animation fallback each fire
	/// once, guarded by done and played.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		
				
		if (other.gameObject.tag == "Button") {
			Debug.Log ("down true");
				

			if (jointBreak != null &&!(done)) {
				done=true;

				// A break force of zero makes the joint break on the next physics step; the small
				// downward push wakes the body so that happens.
				jointBreak.GetComponent<Joint2D>().breakForce=0;
				jointBreak.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,-1));

			}

			if (hingeMotor != null) {

					
				hingeMotor.GetComponent<HingeJoint2D>().useMotor=true;
			}



				

			// With an Animator the "down" flag follows the button and is cleared on exit; without
			// one the legacy Animation plays once and stays.
			if (myTarget.gameObject.GetComponent<Animator> () != null) {
					
				myTarget.GetComponent<Animator> ().SetBool ("down", true);	


				if (secTarget != null) {
					secTarget.GetComponent<Animator> ().SetBool ("down", true);
				}
					
			} else {
				if (!played){
					myTarget.GetComponent<Animation>().Play ();	
				played = true;
				}
			}
		}


	}

	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag == "Button") {
			Debug.Log ("down false");


			if (myTarget != null && myTarget.GetComponent<Animator> () != null) {
				myTarget.GetComponent<Animator> ().SetBool ("down", false);	
				if (secTarget != null && secTarget.gameObject.GetComponent<Animator> () != null) {
					secTarget.GetComponent<Animator> ().SetBool ("down", false);
				}
			}
				

			// The motor only runs while the button is held down.
			if (hingeMotor != null) {
				
				hingeMotor.GetComponent<HingeJoint2D>().useMotor=false;
			}
		}
	}
}
