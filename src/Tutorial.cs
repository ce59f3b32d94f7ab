/*
 * Shows tutorial prompts. Start finds the text and hand objects by name when unset and shows the
 * first prompt; other components advance it by calling clearText, showMoveText and showTriText.
 * After showTriText, Update keeps pulsing three play buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {
    public GameObject tutText;
    public GameObject tutHandWipe;
    public GameObject playButtons;
    public Color datBlue;
    bool hasShown = false;
    bool blinkPlay = false;

	// Use this for initialization
	void Start () {
        if (tutText == null)
        {
            tutText = GameObject.Find("_tutText");
        }
        if (tutHandWipe == null)
        {
            tutHandWipe = GameObject.Find("_tut_hand");
        }
        // Snap-all mode, read from the MenuManager static, hides the hand.
        if (MenuManager.snappAll)
        {
            tutHandWipe.GetComponent<Renderer>().enabled = false;
        }
        
        tutText.GetComponent<Text>().text = "Draw into the level!";
    }
	
	// Update is called once per frame
	void Update () {
        if (blinkPlay)
        {
            // PingPong runs 0 to 1 and back every two seconds, and dividing by 1 leaves it
            // unchanged; children 1, 3 and 4 of playButtons need an Image.
            float t = Mathf.PingPong(Time.time, 1) / 1;

            playButtons.transform.GetChild(1).transform.GetComponent<Image>().color = Color.Lerp(datBlue, Color.black, t);
            playButtons.transform.GetChild(3).transform.GetComponent<Image>().color = Color.Lerp(datBlue, Color.black, t);
            playButtons.transform.GetChild(4).transform.GetComponent<Image>().color = Color.Lerp(datBlue, Color.black, t);
        }
    }

    public void clearText()
    {
        tutText.GetComponent<Text>().text = string.Empty;
        tutHandWipe.GetComponent<Renderer>().enabled = false;
    }

    public void showMoveText()
    {

        // hasShown lets "Press Play!" appear only the first time.
        if (!hasShown)
        {
            tutText.GetComponent<Text>().text = "Press Play!";
            hasShown = true;
        }

    }

    public void showTriText()
    {
        tutText.GetComponent<Text>().text = "Now get the triangle!";
        // Once set, blinking continues for the component's lifetime; nothing here clears it.
        blinkPlay = true; 
    }
}
