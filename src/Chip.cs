/*
 * Runs an engine from a wheel's speed. Each physics step rounds the hinge speed to tenths. Below
 * minimumVelocity it turns the engine off and the indicator red; at or above, it turns it on and
 * green.
 */
using UnityEngine;

public class Chip : MonoBehaviour {


	public GameObject theEngine; 
	public HingeJoint2D wheelHinge;
	public float minimumVelocity;
	bool status=true;
	float hingeVelo;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
	
		if (wheelHinge == null)
						return;

		// Ceiling before the absolute value makes rounding depend on sign: 0.37 gives 0.4, but
		// -0.37 gives 0.3.
		hingeVelo=Mathf.Abs (Mathf.CeilToInt(wheelHinge.jointSpeed*10f))/10f;


		// Exactly at minimumVelocity the engine turns on and stays on.
		if (status == true) {
						if (Mathf.Abs(hingeVelo) < minimumVelocity) {
								turnOff ();
						} 
				} else {
						if (Mathf.Abs(hingeVelo) >= minimumVelocity) {
								turnOn ();
						}
				}
	}


	void turnOff(){
		transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.red;

		status = false;

		if (theEngine==null)
						return;

		theEngine.SetActive (status);	

	}

	void turnOn(){
		transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.green;

		status = true;

		if (theEngine==null)
			return;

		theEngine.SetActive (status);	

	}
}
