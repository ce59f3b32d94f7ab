/*
 * A pickup whose colour pulses toward yellow. The first hit by the Player makes the redraw button
 * interactable and adds two to the Liner's object limit. A hit by a Red object, by collision or
 * trigger, only removes it.
 */
using UnityEngine;

public class Gold : MonoBehaviour {

	Liner liner;
	public GameObject particles;
	bool done=false;
	GameObject goldButton;

	Color startColor;

	void Awake () {
		goldButton = GameObject.FindObjectOfType<Buttons> ().redrawGO;	
		liner = GameObject.FindObjectOfType<Liner>();	
		startColor = transform.GetComponent<SpriteRenderer> ().color;

	}

	void Update() {
		// The period is one second each way, so colour reaches yellow at 1 s and returns at 2 s.
		float lerp = Mathf.PingPong (Time.time, 1) / 1;
		transform.GetComponent<SpriteRenderer> ().color = Color.Lerp (startColor, Color.yellow, lerp);
	
	}






	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.tag == "Player"&&!done) {
			// done stops a second reward during the second before the object is destroyed.
			done=true;
			// Looked up again instead of using the field set in Awake.
			goldButton=GameObject.FindObjectOfType<Buttons>().redrawGO;	
			goldButton.transform.GetComponent<UnityEngine.UI.Button>().interactable=true;
		
			

			liner.maxObjects++;
			liner.maxObjects++;
			// Called after both increments so the shown stats match the raised limit.
			liner.updateStats();	
			
			if(particles!=null){
				GameObject particlesGO=Instantiate(particles, transform.position, Quaternion.identity);
				Destroy(particlesGO,2);
			} 
			// Hiding, removing the collider and making the body kinematic take the pickup out of
			// play right away, while the object is only destroyed after one second.
			transform.GetComponent<SpriteRenderer>().enabled=false;
			transform.GetComponent<CircleCollider2D>().enabled=false;
			transform.GetComponent<Rigidbody2D>().isKinematic = true;
			Destroy(transform.gameObject,1);
			
		}

		if (other.gameObject.tag == "Red"&&!done) {
			Debug.Log ("gold red");
			done=true;	

			if(particles!=null){
				GameObject particlesGO=Instantiate(particles, transform.position, Quaternion.identity);
				Destroy(particlesGO,2);
			} 
			transform.GetComponent<SpriteRenderer>().enabled=false;
			transform.GetComponent<CircleCollider2D>().enabled=false;
			transform.GetComponent<Rigidbody2D>().isKinematic = true;
			Destroy(transform.gameObject,1);
			
		}

	}


	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Red"&&!done) {
			Debug.Log ("gold red");
			done=true;	

			if(particles!=null){
				GameObject particlesGO=Instantiate(particles, transform.position, Quaternion.identity);
				Destroy(particlesGO,2);
			} 
			transform.GetComponent<SpriteRenderer>().enabled=false;
			transform.GetComponent<CircleCollider2D>().enabled=false;
			transform.GetComponent<Rigidbody2D>().isKinematic = true;
			Destroy(transform.gameObject,1);
			
		}
	
	}


}
