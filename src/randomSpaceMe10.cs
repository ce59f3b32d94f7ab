/*
 * At start, places the object at a random point inside min and max, z 0, turned by whole degrees 0
 * to 359.
 */
using UnityEngine;

public class randomSpaceMe10 : MonoBehaviour {

	public Vector2 min;
	public Vector2 max;

	// Use this for initialization
	void Start () {
		transform.position=new Vector3(Random.Range(min.x,max.x),Random.Range(min.y,max.y),0);
		transform.rotation=Quaternion.Euler(new Vector3(0,0,Random.Range(0,360)));
	}

}
