/*
 * A trigger zone with its own gravity. Inside, bodies lose built-in gravity and are pushed toward
 * the first child with 9.81 times their mass. The Player's gravityVector points the opposite way.
 * Leaving restores gravityScale 1 and gravityVector (0,1). Button-tagged colliders are ignored.
 */
using UnityEngine;

public class newGravity : MonoBehaviour {
	
	
	Vector2 forceTo;
	ParticleSystem particles;
	Movement playermovement;

	void Awake(){
		playermovement = GameObject.FindObjectOfType<Movement> ();
		// Relies on child order: child 0 sets direction, child 1 holds the particles.
		particles=transform.GetChild (1).GetComponent<ParticleSystem> ();

		particles.startLifetime = transform.localScale.y * 1;
		// Particle life follows zone height, and emission is ten particles per unit width.
		particles.emissionRate=transform.localScale.x * 10;
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Button")
						return;

		
		if (other.GetComponent<Rigidbody2D> () != null) {
			other.GetComponent<Rigidbody2D>().gravityScale=0f;
		}

		if (other.gameObject.tag=="Player") {
			playermovement.gravityVector=-(transform.GetChild(0).transform.position-transform.position).normalized;
		}


	}

	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag == "Button")
						return;

		if (other.GetComponent<Rigidbody2D> () != null) {
			// Always set to 1, not to the value the body had before entering.
			other.GetComponent<Rigidbody2D>().gravityScale=1f;
		}


		if (other.gameObject.tag=="Player") {
			playermovement.gravityVector=new Vector2(0,1);
		}
		
	}

	void OnTriggerStay2D(Collider2D other){




		if (other.gameObject.tag == "Button")
						return;

		if (other.GetComponent<Rigidbody2D> () != null) {
			
			forceTo=transform.GetChild(0).transform.position-transform.position;
			// Multiplying by mass gives every body the same 9.81 acceleration whatever its mass.
			other.GetComponent<Rigidbody2D>().AddForce(forceTo.normalized * 9.81f*other.GetComponent<Rigidbody2D>().mass);
		}
		
		
		if (other.gameObject.tag=="Player") {
			playermovement.gravityVector=-(transform.GetChild(0).transform.position-transform.position).normalized;
		}

		
	}




}
