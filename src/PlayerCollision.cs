/*
 * When the Player touches this object, the level is won and saved unless already lost.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour {


	levelData currentLVL;

	void Awake () {
		currentLVL = GameObject.FindObjectOfType<levelData>();

	}

	void OnCollisionEnter2D(Collision2D coll){
		 
		if (coll.gameObject.tag == "Player"&&!currentLVL.lost) {
						currentLVL.winAndSaveThisLevel ();
				}
	}


}
