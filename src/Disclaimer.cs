/*
 * Handles the start screen: accepting the disclaimer hides it and enables the start, options and
 * exit buttons, each found by name if unset. repairXML rebuilds and reloads the XML through
 * checkXML, then quits after three seconds.
 */
using UnityEngine;
using System.Collections;


public class Disclaimer : MonoBehaviour {

	public GameObject disclaimerGO;
	public GameObject startButtonGO;
	public GameObject optionsButtonGO;
	public GameObject exitButtonGO;

	public void acceptDisclaimer(){

		if (disclaimerGO == null) {
			disclaimerGO = GameObject.Find("_disclaimer");	
		}

		disclaimerGO.SetActive(false);

		if (startButtonGO == null) {
			startButtonGO=GameObject.Find("_startButton");		
		}
		

		if (optionsButtonGO == null) {
			optionsButtonGO=GameObject.Find("_optionsButton");		
		}

		if (exitButtonGO == null) {
			exitButtonGO=GameObject.Find("_exitButtonGO");		
		}

		startButtonGO.GetComponent<UnityEngine.UI.Button> ().interactable = true;
		optionsButtonGO.GetComponent<UnityEngine.UI.Button> ().interactable = true;
		exitButtonGO.GetComponent<UnityEngine.UI.Button> ().interactable = true;
	}


	public void exit(){

		Debug.Log ("quit");

		Application.Quit();

	}

	public void repairXML(){

		Debug.Log ("repair");

		checkXML.createXML();
		checkXML.loadXML ();

		// Started by name, so the string must match the coroutine below.
		StartCoroutine ("WaitCloseApplication");

	}

	IEnumerator WaitCloseApplication() {
		Debug.Log ("closing in 3");
		yield return new WaitForSeconds(3);
		Application.Quit ();
		Debug.Log ("quit");
	}
}
