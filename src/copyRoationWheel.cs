/*
 * Each physics step sets this body's rotation to the negative of vorbild's hinge angle.
 */
using UnityEngine;

public class copyRoationWheel : MonoBehaviour {



	public GameObject vorbild;

	void FixedUpdate(){
		if (vorbild == null)
						return;
		GetComponent<Rigidbody2D>().MoveRotation(-1*vorbild.GetComponent<HingeJoint2D>().jointAngle);
	
	

	}
		

}
