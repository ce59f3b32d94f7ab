/*
 * Kills the player, through levelData.death, when it enters this trigger.
 */
using UnityEngine;

public class Dangerzone : MonoBehaviour {


	
	void OnTriggerEnter2D(Collider2D other){

		if(other.gameObject.tag=="Player"){

			levelData ld=GameObject.FindObjectOfType<levelData>();
			ld.death();
		}
	
	}
}
