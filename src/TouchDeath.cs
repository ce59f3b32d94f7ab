/*
 * Calls levelData.death when the Player collides with this object.
 */
using UnityEngine;

public class TouchDeath : MonoBehaviour {


	void OnCollisionEnter2D(Collision2D other){
		
		if(other.gameObject.tag=="Player"){
			levelData ld=GameObject.FindObjectOfType<levelData>();
			ld.death();
		}
	}
}
