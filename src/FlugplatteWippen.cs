using UnityEngine;

public class FlugplatteWippen : MonoBehaviour {

	Rigidbody2D rb;
	public bool yStable;
	public bool xStable;
	float initialHeight;
	public float wantedHeight;
	// Use this for initialization
	void Start () {
	
		rb=transform.GetComponent<Rigidbody2D>();
		initialHeight=transform.position.y;

		// With yStable the platform holds its starting height, and any inspector value is ignored.
		if (yStable)
						wantedHeight = initialHeight;

		if (xStable)
						rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;

	}
	
	// FixedUpdate is called once per physics step, so the force is the same at any frame rate
	void FixedUpdate () {


		if (!Mathf.Approximately (transform.position.y, wantedHeight)) {
			// The force grows with the distance from wantedHeight, e.g. 0.5 units below gives an
			// upward force of 50.
			Vector2 dif= new Vector2(0,wantedHeight) - new Vector2(0,transform.position.y);
			rb.AddForce(dif*100f);
		
		}
	
	}
}
