/*
 * Drives the level-selection screen. On wake it fills a table of hint texts, shows the saved
 * tripoint count, then walks every child of levelsOBJ to mark won levels, lock levels the saved
 * tripoints can't afford, and colour earned stars, all read from encoded nodes in checkXML.doc.
 * Selecting a level shows its hint, highlights its button and starts loadScreensSnap to swap in a
 * preview image. Scene build indexes run two ahead of button positions, so highlightedIndex holds
 * the scene to load and the button index is highlightedIndex minus 2. Buttons on the screen call
 * startLevel, exitButton, openStoreSite and cool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml;

public class levelManager : MonoBehaviour {

    /// <summary>
    /// Hint texts indexed by button position: entry 0 belongs to child 0 of levelsOBJ, which is
    /// scene 2. ElementAt throws for a position past the end of this list, so it must hold at least
    /// one entry per level button.
    /// </summary>
    public List<String> infos = new List<String>();
    /// <summary>
    /// Scene build index passed to the last selectLevel call; startLevel loads this scene.
    /// </summary>
    private int highlightedIndex;
    public GameObject infoOBJ,snapOBJ,levelsOBJ,triPointsOBJ,SchlossPrefab,messageOBJ,debugBoxOJ;
    private string rootFolder;
    private Sprite currentLevelSprite;
    private bool updatedFirst = false;
    /// <summary>
    /// Counts won levels while updateLevels runs and is compared with checkXML.levelsDone to decide
    /// whether the message box appears; updateLevels only adds to it.
    /// </summary>
    public int wonCounter;

    /// <summary>
    /// Colour applied to a star image once its rating has been earned.
    /// </summary>
    public Color onBlue;

    // Awake wird vor allem aufgerufen!  
    void Awake () {

        // hardcoded infos...
        infos = new List<string>();
        // Comments on every fifth entry give the list index, which equals the level's button
        // position.
        infos.Add("This is your first Level. Prepare for your journey!"); // 0
        infos.Add("Same deal. You can't draw into the gray zone thought!");
        infos.Add("Use your double-jump!");
        infos.Add("Your elements can't be moved until you release!");
        infos.Add("You can climb on your own elements!");
        infos.Add("Red stuff, bad stuff."); // 5
        infos.Add("Slow them down.");
        infos.Add("Don't let it cut your way off!");
        infos.Add("There is an easy solution for this.");
        infos.Add("Spin my head right round, right round...");
        infos.Add("You can also destory stuff here.");// 10
        infos.Add("Push stuff over.");
        infos.Add("Yep that's a wreckingball.");
        infos.Add("Don't move.");
        infos.Add("Make Mexico great again!");
        infos.Add("Green material is bouncy.");// 15
        infos.Add("Get it rolling! Oh wait.");
        infos.Add("Bouncy bounc'.");
        infos.Add("Try not to cut your rope!");
        infos.Add("Use it as a launching pad!"); 
        infos.Add("Blue stuff now. Push buttons.");// 20
        infos.Add("Draw and RUN.");
        infos.Add("Two seperate rooms. Try to watch both not to miss something.");
        infos.Add("Three buttons. Which one opens your door?");
        infos.Add("Tricky one. Use the wall.");
        infos.Add("Blue field? New gravity!");// 25
        infos.Add("Watch out for you jump-spam. It might turn out badly.");
        infos.Add("Horizontal gravity? Horizontal gravity.");
        infos.Add("Now don't rush it.");
        infos.Add("In this one you will start to understand the gravity-field better.");
        infos.Add("Play it like level 26. This one's just harder.");// 30
        infos.Add("Balance!");
        infos.Add("So perfect yet so much fun destroying it. Right?");
        infos.Add("Climb the rope."); 
        infos.Add("Don't get hit by the wreckingball. Obviously.."); 
		infos.Add("A new Item to collect! What is it for?");// 35
        infos.Add("Like level one indeed.");
        infos.Add("Don't let the coin fall into red zone!");
        infos.Add("Lots of trash-balls.");
        infos.Add("Get it just in the right spot.");
        infos.Add("Think of a crowbar!");// 40
        infos.Add("Chose the right color.");
        infos.Add("This one can get frustrating.");
        infos.Add("Use your elements carefully.");
        infos.Add("Inverse mechanics!");
        infos.Add("Timing is everything.");// 45
        infos.Add("Keep on trying.");
        infos.Add("Introducing gear. You're welcome.");
        infos.Add("Play around with it!");
        infos.Add("Last level! If you want more, let me know!");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
        infos.Add("[fill]");
    
        // Order matters: infos is filled first because updateLevels can call selectLevel, which
        // reads infos.
        updateTripoints();
        updateLevels();

        // Sound for the whole scene is switched by toggling the main camera's listener with the
        // saved audio setting.
        Camera.main.GetComponent<AudioListener>().enabled = checkXML.audioStatus; 
        
    }


    // ---------------------------------------------------------------------------------------------------
    void Update()
    {
        // Unity also reports the Android back button as Escape, so both return to scene 0.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
    }





    /// <summary>
    /// Expects a scene build index of at least 2; e.g. selectLevel(5) highlights child 3 of
    /// levelsOBJ, shows infos[3] and previews screen_index_3.
    /// </summary>
    public void selectLevel(int index)
    {
        highlightedIndex = index;
        int offsetIndex = index - 2;
        levelsOBJ.transform.GetChild(offsetIndex).GetComponent<Button>().Select();
        // Started by name, so renaming loadScreensSnap breaks this call without a compile error.
        StartCoroutine("loadScreensSnap");
        if(infos.ElementAt(offsetIndex) != null) 
        {
            
            infoOBJ.GetComponent<Text>().text = infos.ElementAt(offsetIndex); 
        }
        else
        {
            infoOBJ.GetComponent<Text>().text = "desc missing";
        }
    }

    public void startLevel()
    {
        // Loads the scene stored by the last selectLevel, that is the button position plus 2.
        Application.LoadLevel(highlightedIndex);
        Buttons.repeating = false;
    }


    public void updateLevels()
    {
        
        // Saved tripoint total: triNode text passed through decrypt64, then decryptChiffre with
        // triPW, then parsed as float; float.Parse throws if the decoded text is not a number.
        float savedValue = float.Parse(EncryptionHelper.decryptChiffre(EncryptionHelper.decrypt64(checkXML.triNode.InnerText), checkXML.triPW));

        // never show messageBox when new 
        messageOBJ.SetActive(false);

        string debugger = string.Empty;
        // One pass per level button; child x pairs with the XML level whose id attribute is x.
        for (int x = 0; x <= levelsOBJ.transform.childCount - 1;x++)
        {
            //  check if a lvl is won
            
            XmlNode levelXML = checkXML.doc.SelectSingleNode("//level[@id=" + x + "]");  //selects node with attribut with value  
            // A decoded won value of anything other than "999" counts as won: the button's
            // _checker image is shown and wonCounter grows.
            String levelWon_string = levelXML.SelectSingleNode("won").InnerText;
            levelWon_string = EncryptionHelper.decrypt64(levelWon_string);
            levelWon_string = EncryptionHelper.decryptChiffre(levelWon_string, checkXML.pw);

            if (levelWon_string != "999")
            {
                levelsOBJ.transform.GetChild(x).gameObject.transform.Find("_checker").GetComponent<Image>().enabled = true;
                wonCounter++;
            }

            // check if enough tripoints are there for level x
            
            float triPointsNeeded = levelsOBJ.transform.GetChild(x).GetComponent<Segmenter>().Tripoints;

            // The button is enabled when the saved total reaches the level's Tripoints cost, or
            // whenever MenuManager.allLevelsStatic is set; e.g. a cost of 30 with 25 saved takes
            // the else branch.
            if (triPointsNeeded <= savedValue || MenuManager.allLevelsStatic)
            {
                //unskip vorbereiten
                levelsOBJ.transform.GetChild(x).GetComponent<Button>().interactable = true; 
            }
            else
            {
                // skip vorbereiten
                GameObject schloss = Instantiate(SchlossPrefab, new Vector3(0,0), Quaternion.identity);
                // In the locked case interactable is left as the scene set it, and the
                // SchlossPrefab copy is placed at local (25,0) after parenting, so the offset is
                // relative to the button.
                schloss.transform.SetParent(levelsOBJ.transform.GetChild(x));
                schloss.transform.localPosition = new Vector3(25,0);
            }

            // rating

            string rateString1 = levelXML.SelectSingleNode("rate1").InnerText;
            rateString1 = EncryptionHelper.decrypt64(rateString1);
            rateString1 = EncryptionHelper.decryptChiffre(rateString1, checkXML.pw);
            // A star counts as earned only when its decoded rate equals the level id times the
            // star number; for level 3 that is "3", "6" and "9", and at level 0 all three compare
            // against "0". Child 2 of each button holds the three star images in order.
            if (rateString1 == string.Empty + x*1)
            {   //showLevelStar1
                levelsOBJ.transform.GetChild(x).gameObject.transform.GetChild(2).transform.GetChild(0).transform.GetComponent<Image>().color = onBlue;
            }

            string rateString2 = levelXML.SelectSingleNode("rate2").InnerText;
            rateString2 = EncryptionHelper.decrypt64(rateString2);
            rateString2 = EncryptionHelper.decryptChiffre(rateString2, checkXML.pw);
            if (rateString2 == string.Empty + x*2)
            {   //showLevelStar2
                levelsOBJ.transform.GetChild(x).gameObject.transform.GetChild(2).transform.GetChild(1).transform.GetComponent<Image>().color = onBlue;
            }

            string rateString3 = levelXML.SelectSingleNode("rate3").InnerText;
            rateString3 = EncryptionHelper.decrypt64(rateString3);
            rateString3 = EncryptionHelper.decryptChiffre(rateString3, checkXML.pw);
            if (rateString3 == string.Empty  + x*3)
            {   //showLevelStar3
                levelsOBJ.transform.GetChild(x).gameObject.transform.GetChild(2).transform.GetChild(2).transform.GetComponent<Image>().color = onBlue;
            }

            // Collects the decoded rates of every level so far; the whole text is rewritten into
            // debugBoxOJ on each pass when that box is assigned.
            debugger += x + "     von       " + rateString1 + "\n ";
            debugger += x + "     von       " + rateString2 + "\n ";
            debugger += x + "     von       " + rateString3 + "\n ";

            if (debugBoxOJ != null)
            {
                debugBoxOJ.GetComponent<Text>().text = debugger;
            } 

        }

        // messageBox activieren
        if(wonCounter == checkXML.levelsDone && messageOBJ != null)
        {
            // Reached when the won count equals checkXML.levelsDone. The box was hidden at the
            // start, so it only appears here. The first level (scene 2) is highlighted, though the
            // scroll loop below can still change the selection.
            Debug.Log("all levels done");
            selectLevel(02);
            messageOBJ.SetActive(true);
        }

        else
        {
            Debug.Log(wonCounter + " of " + checkXML.levelsDone + " levels are done.");
        }

        // ögetter scrollen, first entry
        for (int check = 0; check <= levelsOBJ.transform.childCount - 1; check++)
        {
            // Reads back the won and playable states set by the first loop, so it must run after
            // it.
            bool won = levelsOBJ.transform.GetChild(check).gameObject.transform.Find("_checker").GetComponent<Image>().enabled;
            bool playable = levelsOBJ.transform.GetChild(check).GetComponent<Button>().interactable;

            // The first playable level not yet won is selected and scrolled to by setting
            // levelsOBJ's local y to check*85 - 85; e.g. position 3 gives 170 and position 0 gives
            // -85. The return means only the first match is used.
            if (playable && !won)
            {
                selectLevel(check+2);
                Vector3 mover = new Vector3(levelsOBJ.transform.localPosition.x, (check * 85) - 85, 0);
                levelsOBJ.transform.localPosition = mover;
                return;
            }
        }
     
    }


    private void updateTripoints()
    {
        // Same decoded tripoint string that updateLevels parses, written unparsed into the text
        // under the first grandchild of triPointsOBJ.
        string triStringFromXML = checkXML.triNode.InnerText;
        triStringFromXML = EncryptionHelper.decrypt64(triStringFromXML);
        triStringFromXML = EncryptionHelper.decryptChiffre(triStringFromXML, checkXML.triPW);
        Text triCounter = triPointsOBJ.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>();
        triCounter.text = triStringFromXML;
    }


    /// <summary>
    /// Shows a preview for the highlighted level in snapOBJ, built from the Resources texture
    /// levelscreens/screen_index_N, where N is the button position.
    /// </summary>
    public IEnumerator loadScreensSnap() {


        int offsetIndex = highlightedIndex - 2;

        bool snap = levelsOBJ.transform.GetChild(offsetIndex).gameObject.transform.Find("_checker").GetComponent<Image>().enabled;
        // On Android, for a won level, it first waits for the WWW request to the snap file under
        // persistentDataPath to finish before building the sprite.
        if (checkXML.android && snap)
        {
            string directorySnap = "file://" + Application.persistentDataPath + "/Container/snaps/" + "snap_of_level_index_" + offsetIndex + ".png";

            WWW www = new WWW(directorySnap);
            yield return www;
            Texture2D tex = (Texture2D)Resources.Load("levelscreens/screen_index_" + offsetIndex + string.Empty );
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            snapOBJ.GetComponent<Image>().sprite = sprite;

        }
        else
        {


            // Each level position needs a texture at this path; Resources.Load returns null
            // otherwise, and reading tex.width then throws.
            Texture2D tex = Resources.Load<Texture2D>("levelscreens/screen_index_" + offsetIndex + string.Empty);
            Rect rect = snapOBJ.GetComponent<RectTransform>().rect;
            // The sprite covers the whole texture with its pivot at the centre.
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            snapOBJ.GetComponent<Image>().sprite = sprite;

        }

  
    }

    /// <summary>
    /// Same effect as the Escape key in Update.
    /// </summary>
    public void exitButton()
    {
        Debug.Log("exitButton");
        Application.LoadLevel(0);
    }



    /// <summary>
    /// Opens the app's store page, then closes the message box.
    /// </summary>
    public void openStoreSite()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZENDAVIO.TryangleIt");

        // messageBox zu
        messageOBJ.SetActive(false);
    }

    /// <summary>
    /// Turns the message box into a rating prompt: its first child's text is rewritten, child 1 is
    /// hidden and children 2 and 3 are shown.
    /// </summary>
    public void cool()
    {
        messageOBJ.transform.GetChild(0).GetComponent<Text>().text = "Would you like to rate Tryangle it! ?";
        messageOBJ.transform.GetChild(1).gameObject.SetActive(false);
        messageOBJ.transform.GetChild(2).gameObject.SetActive(true);
        messageOBJ.transform.GetChild(3).gameObject.SetActive(true);
    }
}
