/*
 * Fills the level-won screen. The heading shows wonIndex plus one, and three star images get
 * random sprites from triSprites. The stars are then coloured from the saved rate values of the
 * level whose id is wonIndex. Each saved value is read from checkXML.doc and passed through
 * decrypt64, then decryptChiffre with checkXML.pw.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.Xml;

public class wonManager : MonoBehaviour {
	
	/// <summary>
	/// Zero-based level id; Awake shows it plus one, so 0 reads as Level 1.
	/// </summary>
	public static int wonIndex;
    public GameObject wontext;
    public Color onGray, onBlue;
    public Sprite[] triSprites = new Sprite[6];
    public GameObject starsParent;

	void Awake () {
        wontext.GetComponent<Text>().text = "Congratulations,\n Level " + (wonIndex + 1) + " won!";
        rating();
	}


	public void exitToLevelselection(){
		// Returns to the selection scene by name, so a scene with that name must be in the build.
		Application.LoadLevel("levelSelection01");
	}


    private void rating()
    {
        // shuffle stars visual
        if (triSprites[0] == null) { Debug.Log("can not continue..."); return; }
        foreach (Transform child in starsParent.transform)
        {
            // Range(0, 6) on ints excludes 6, so each star gets one of the sprites in slots 0 to
            // 5.
            int rand = UnityEngine.Random.Range(0, 6);
            child.GetComponent<Image>().sprite = triSprites[rand];
        }

        // query the saved stats.
        XmlNode levelXML = checkXML.doc.SelectSingleNode("//level[@id=" + wonIndex + "]");  //selects node with attribut with value       

        // show check mark
        String levelWon_string = levelXML.SelectSingleNode("won").InnerText; // selects child of levelXML
        levelWon_string = EncryptionHelper.decrypt64(levelWon_string);
        levelWon_string = EncryptionHelper.decryptChiffre(levelWon_string, checkXML.pw);

        // saved achivements 
        String levelTime_string = levelXML.SelectSingleNode("time").InnerText;
        levelTime_string = EncryptionHelper.decrypt64(levelTime_string);
        levelTime_string = EncryptionHelper.decryptChiffre(levelTime_string, checkXML.pw);
        String levelObject_string = levelXML.SelectSingleNode("objects").InnerText;
        levelObject_string = EncryptionHelper.decrypt64(levelObject_string);
        levelObject_string = EncryptionHelper.decryptChiffre(levelObject_string, checkXML.pw);
        String triesSoFar = levelXML.SelectSingleNode("tries").InnerText;
        triesSoFar = EncryptionHelper.decrypt64(triesSoFar);
        triesSoFar = EncryptionHelper.decryptChiffre(triesSoFar, checkXML.pw);

        string rateString1 = levelXML.SelectSingleNode("rate1").InnerText;
        rateString1 = EncryptionHelper.decrypt64(rateString1);
        rateString1 = EncryptionHelper.decryptChiffre(rateString1, checkXML.pw);
        string rateString2 = levelXML.SelectSingleNode("rate2").InnerText;
        rateString2 = EncryptionHelper.decrypt64(rateString2);
        rateString2 = EncryptionHelper.decryptChiffre(rateString2, checkXML.pw);
        string rateString3 = levelXML.SelectSingleNode("rate3").InnerText;
        rateString3 = EncryptionHelper.decrypt64(rateString3);
        rateString3 = EncryptionHelper.decryptChiffre(rateString3, checkXML.pw);

        // Each star turns blue only when its decoded rate equals wonIndex times its number,
        // otherwise gray; for wonIndex 4 the values needed are "4", "8" and "12". Both branches
        // set a colour, so no star keeps the colour it had in the scene.
        if (rateString1 == string.Empty + wonIndex * 1)
        {   //showLevelStar1
            starsParent.transform.GetChild(0).transform.GetComponent<Image>().color = onBlue;
        }
        else
        {
            starsParent.transform.GetChild(0).transform.GetComponent<Image>().color = onGray;
        }

        if (rateString2 == string.Empty + wonIndex * 2)
        {   //showLevelStar2
            starsParent.transform.GetChild(1).transform.GetComponent<Image>().color = onBlue;
        }
        else
        {
            starsParent.transform.GetChild(1).transform.GetComponent<Image>().color = onGray;
        }

        if (rateString3 == string.Empty + wonIndex * 3)
        {   //showLevelStar3
            starsParent.transform.GetChild(2).transform.GetComponent<Image>().color = onBlue;
        }
        else
        {
            starsParent.transform.GetChild(2).transform.GetComponent<Image>().color = onGray;
        }
    }

}
