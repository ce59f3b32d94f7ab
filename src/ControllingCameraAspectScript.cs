/*
 * Letterboxes or pillarboxes the camera to 16:9. A 4:3 window gives scaleheight 0.75, so height
 * 0.75 and y 0.125 centre the view.
 */
using UnityEngine;

public class ControllingCameraAspectScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		float targetaspect=16f/9f;
		float windowaspect=(float)Screen.width/(float)Screen.height;
		float scaleheight=windowaspect/targetaspect;
		Camera cam=GetComponent<Camera>();
		if (scaleheight < 1.0f) {
						Rect rect=cam.rect;

						rect.width=1.0f;
						rect.height=scaleheight;
						rect.x=0;
						rect.y=(1.0f-scaleheight)/2.0f;

						cam.rect=rect;
				} else {
			float scalewidth=1.0f/scaleheight;

			Rect rect=cam.rect;
			
			rect.width=scalewidth;
			rect.height=1f;
			rect.x=(1f-scalewidth)/2.0f;
			rect.y=0;
			
			cam.rect=rect;		
				}
	}
}
