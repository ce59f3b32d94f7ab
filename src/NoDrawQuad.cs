/*
 * Tiles the quad's texture by its scale times Dichte, so a 4 by 2 quad with Dichte 1 repeats it 4
 * by 2. It also sets z to 0.5.
 */
using UnityEngine;

public class NoDrawQuad : MonoBehaviour {


	Material mat;

	float xSize;
	float ySize;

	public float Dichte=1;

	// Use this for initialization
	void Start () {
	
		mat=GetComponent<Renderer>().material;


		xSize=transform.localScale.x;
		ySize=transform.localScale.y;
	

		mat.mainTextureScale=new Vector2((xSize*Dichte)	,(ySize*Dichte));

		transform.position=new Vector3 (transform.position.x, transform.position.y, 0.5f);


	}
	

}
