/*
 * Switches the level between drawing and playing: drawMode and playLevel each toggle the Liner on
 * this object, the Player's Movement and the two button panels, in opposite directions. Awake must
 * run first to find levelData, the panels and redrawGO, which Update and playLevel use. The redraw
 * button is made non-interactable when play starts and pulses while interactable, which Gold turns
 * on. The static fields keep their values across the scene reload in repeatButton.
 */
using UnityEngine;

public class Buttons : MonoBehaviour {


	public static bool repeating;
	public static int lastColorInt;

	bool pause = false;

	

	public GameObject ButtonsDraw;
	public GameObject ButtonsPlay;
	public GameObject redrawGO;
	public static float lastSizeFloat=0.2f;

	public levelData ld;



	void Awake(){
		ld = GameObject.FindObjectOfType<levelData>();
		

		// If either panel is unset, both are looked up by name, so a panel assigned in the
		// Inspector is replaced too.
		if (ButtonsDraw == null || ButtonsPlay == null) {
			Debug.Log ("searching for buttons... not set in the Buttons-script");
			ButtonsDraw = GameObject.Find ("_buttonsDraw");
			ButtonsPlay = GameObject.Find ("_buttonsPlay");
		}

		// The redraw button is taken as the first child of the play panel; the name check below
		// only logs when that order changes.
		redrawGO=ButtonsPlay.transform.GetChild (0).gameObject;



		if(redrawGO.name!="_regainDraw")
			Debug.Log("order of buttonsPlay has been changed and errors will occur.");




		// Hidden after redrawGO is read, so the level starts in draw mode.
		ButtonsPlay.SetActive(false);


	}

	void Update(){

		if (!ld.isActiveAndEnabled)
						ld.enabled = true;

		//goldbuttonwackeln
		if (redrawGO.transform.GetComponent<UnityEngine.UI.Button> ().interactable==true) {
			// The lerp runs 0 to 1 and back each second: at 0.25 s it is 0.5, at 0.5 s it is 1, at
			// 0.75 s it is 0.5.
			float lerp = Mathf.PingPong (Time.time, 0.5f) / 0.5f;
			redrawGO.transform.GetComponent<UnityEngine.UI.Image> ().color = Color.Lerp (Color.yellow, Color.white, lerp);
		
		}



	}

	public void playLevel () {

		GetComponent<Liner> ().enabled = false;
		GameObject.FindWithTag ("Player").GetComponent<Movement> ().enabled = true;
		ButtonsDraw.SetActive(false);
		ButtonsPlay.SetActive (true);
		redrawGO.transform.GetComponent<UnityEngine.UI.Button> ().interactable = false;

		gameObject.SendMessage("showTriText",SendMessageOptions.DontRequireReceiver);

	}



	public void repeatButton () {


		repeating = true;
		
		
		
		// Time is reset and the time scale restored before the reload, so a paused game does not
		// reload frozen.
		ld.timeLevel=0;
		Time.timeScale = 1;
		
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void exitButton () {
		
		Time.timeScale = 1;
		Application.LoadLevel ("levelSelection01");
	}

	public void onChangeSlider(float value){
		GetComponent<Liner> ().pointScale = value;
		lastSizeFloat = value;
	
	}

	/// <summary>
	/// Each call toggles between paused (scale 0) and running (scale 1).
	/// </summary>
	public void pauseGame () {
		Time.timeScale = 1;
		if (!pause) {
						Time.timeScale = 0;
						pause = true;
				} else {
			Time.timeScale = 1;		
			pause = false;		
				}
	}





	public void jumpButton(){
		GameObject.FindWithTag ("Player").GetComponent<Movement>().jump ();
	}

	public void drawMode () {
		
		GetComponent<Liner> ().enabled = true;
		GameObject.FindWithTag ("Player").GetComponent<Movement>().enabled = false;
		ButtonsDraw.SetActive (true);
		ButtonsPlay.SetActive (false);
	}
}
