/*
 * Rotates the object about its own z axis by angler degrees each frame.
 */
using UnityEngine;

public class rotateSelf : MonoBehaviour {

	public float angler = 1f;

	void Update () {
		transform.RotateAround(transform.position, new Vector3(0f,0f,1f), angler);
	}

}
