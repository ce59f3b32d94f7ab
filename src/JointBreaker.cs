/*
 * When a joint on this object breaks, spawns instancedGO here. A particle system takes the
 * sprite's colour and is destroyed once its particles expire.
 */
using UnityEngine;

public class JointBreaker : MonoBehaviour {

	public GameObject instancedGO;


	void OnJointBreak2D(Joint2D brokenJoint){

			if (instancedGO != null) {


			GameObject go=Instantiate(instancedGO, Vector3.zero, Quaternion.identity);
			
				
				go.transform.position=transform.position;



					if (go.GetComponent<ParticleSystem>() != null) {
						go.GetComponent<ParticleSystem> ().startColor = GetComponent<SpriteRenderer> ().color;
						// The extra 0.1 s lets the last particles finish before removal.
						Destroy (go, go.GetComponent<ParticleSystem> ().startLifetime + 0.1f);
					}
			
			
		}
}
}
