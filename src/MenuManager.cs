/*
 * Main menu controller. Start copies inspector flags into statics that keep their values across
 * scene loads, fills the version label, and applies the disclaimer and audio state held by
 * checkXML. UI buttons call menuStart, switchAudio and openStoreSite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

    public GameObject versionGO;
    public GameObject audioButtonGO;
    public GameObject disclaimerGO;
    public bool allLevels;
    public bool snapping;
    /// <summary>
    /// Static so the value survives scene changes; Tutorial reads snappAll.
    /// </summary>
    public static bool snappAll;
    public static bool allLevelsStatic=false;
    [HideInInspector]public bool disclaimerBool = true; 


	void Start () {
        
        allLevelsStatic = allLevels;
        snappAll = snapping;

        if (snappAll)
        {
            Debug.Log("---------------SNAP ALL MODE ON---------------");
            // In snap-all mode checkXML.createXML runs before any saved state is read.
            checkXML.createXML();
        }
        

        if (versionGO == null)
        {
            versionGO = GameObject.Find("_version");
        }
        versionGO.GetComponent<Text>().text = "v" + Application.version;

        OnOffDisclaimer();

        audioUpdate();
        

    }
	

    public void menuStart()
    {
        Application.LoadLevel(1);
    }

    public void OnOffDisclaimer()
    {
        // Shown by default, so it stays visible when no saved disclaimer node exists.
        disclaimerGO.SetActive(true);

        if (checkXML.disclaimerNodeOpen == null)
            return;
        // "1" keeps the disclaimer open; any other value hides it and accepts it at once, which
        // requires a Disclaimer object in the scene.
        if (checkXML.disclaimerNodeOpen.InnerText == "1")
        {

            disclaimerGO.SetActive(true);
            Debug.Log("open");
        }
        else
        {
            disclaimerGO.SetActive(false);
            Disclaimer dc = FindObjectOfType<Disclaimer>();
            dc.acceptDisclaimer();
            Debug.Log("closed");
        }

    }

    public void switchAudio()
    {
        checkXML.audioStatusSwitch();
        audioUpdate();
        Debug.Log("audio changed:  " + checkXML.audioStatus);
    }
    public void audioUpdate()
    {
        // Toggling the main camera's AudioListener silences or restores all sound, and child 1 of
        // the button shows the on state.
        Camera.main.GetComponent<AudioListener>().enabled = checkXML.audioStatus;
        if (checkXML.audioStatus)
        {
            audioButtonGO.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            audioButtonGO.transform.GetChild(1).gameObject.SetActive(false);
        }

    }

    public void openStoreSite()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZENDAVIO.TryangleIt");
    }
}
