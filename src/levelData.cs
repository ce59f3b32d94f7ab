/*
 * Runs one level's bookkeeping in a Unity scene: it advances and draws the level timer, handles
 * the player's death, and keeps this level's record in the shared save document checkXML.doc,
 * which is written to Container/saves.xml under rootFolder. Each write follows the same order:
 * decode the current level's node (base64, then EncryptionHelper's chiffre with checkXML.pw), read
 * or change its values, encode it again, then save the whole document. Awake counts a try on every
 * scene load. winAndSaveThisLevel stores time, object count and up to three ratings, and adds
 * newly earned ratings to a global tri count in checkXML.triNode. resetAllData clears saved
 * progress and screenshots, and extra keys and a coroutine capture level screenshots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml;
using System.IO;

/// <summary>
/// One instance per level scene, looked up by other scripts for the timer, death and win handling,
/// and the save operations.
/// </summary>
public class levelData : MonoBehaviour
{

	/// <summary>
	/// Text written into the level's won node. winAndSaveThisLevel sets it to the level index
	/// before saving, and "999" is also the value resetAllData writes.
	/// </summary>
	public string won = "999";
	/// <summary>
	/// Set by the first call to death and never cleared here, so later deaths do nothing.
	/// </summary>
	public bool lost;
	/// <summary>
	/// Seconds spent in the level, advanced only while playing is true. It is stored as the level
	/// time and tested against maxTime for rate1.
	/// </summary>
	[HideInInspector] public float timeLevel;
	/// <summary>
	/// Object count for this run, set outside this class. It is compared with the saved count and
	/// with linerLevel.maxObjects for rate2.
	/// </summary>
	[HideInInspector] public float objectsLevel;
	[HideInInspector] private float hiddenMaxObjects;
	/// <summary>
	/// Which level node in the save document is read and written. Start overwrites it from the
	/// scene's build index.
	/// </summary>
	public int levelIndex = 999;
	/// <summary>
	/// Seconds that empty the timer bar and turn it red. It is also the limit for earning rate1.
	/// </summary>
	public float maxTime = 30;
	/// <summary>
	/// The scene's Liner, found in Awake. saveLevel reads its maxObjects.
	/// </summary>
	private Liner linerLevel;
	/// <summary>
	/// Set outside this class. Update advances the timer only while it is true.
	/// </summary>
	[HideInInspector] public bool playing;

	/// <summary>
	/// Folder that holds Container/saves.xml and Container/snaps, copied from checkXML in Awake.
	/// </summary>
	string rootFolder;

	GameObject player;
	GameObject timeGO;
	/// <summary>
	/// Try counter UI. Child 0 holds its Text, and its own Image turns red at high try counts.
	/// </summary>
	GameObject triesGO;


	// Use this for initialization
	void Start()
	{
		// Level numbers are offset by two from build indices, so build index 5 gives level 3.
		levelIndex = SceneManager.GetActiveScene().buildIndex - 2;

		if (levelIndex == 999)
			Debug.Log("ERROR: Level Index not set.");
		
		// Sound is switched on or off through the main camera's listener, following the saved
		// audio setting.
		Camera.main.GetComponent<AudioListener> ().enabled = checkXML.audioStatus;
	}

	void Awake()
	{
		// Awake runs before Start, so retryCount below uses the levelIndex value held before Start
		// assigns the build-index value.
		rootFolder = checkXML.rootFolder;
		
		// The UI objects must be found before updateTimer and retryCount, which write to timeGO
		// and triesGO.
		player = GameObject.FindWithTag("Player");
		timeGO = GameObject.Find("_time");
		triesGO = GameObject.Find("_tries");
		updateTimer();
		retryCount();

		//AKTIVATE AFTER RE-TRYING
		if(Buttons.repeating){
			
			Liner tmpLine = FindObjectOfType<Liner>();
			tmpLine.changeMaterial(Buttons.lastColorInt);
			tmpLine.pointScale = Buttons.lastSizeFloat;
			GameObject.Find("_slider").GetComponent<Slider>().value = Buttons.lastSizeFloat;
		}else{
			// Otherwise the remembered point size goes back to 0.2, the value a later retry would
			// restore.
			Buttons.lastSizeFloat = 0.2f;
		}
		
		linerLevel = FindObjectOfType<Liner>();

		// In snapshot mode every level captures itself and loads the next one, through SnapCoro.
		if(MenuManager.snappAll){
			StartCoroutine("SnapCoro");
		}
	}

	void Update()
	{
		if (playing)
		{
			// The timer only moves while playing, and the UI is redrawn on every frame it moves.
			timeLevel += Time.deltaTime;
			updateTimer();
		}

		// O captures a level-select screenshot, except on Android.
		if (Input.GetKeyDown(KeyCode.O) && !checkXML.android)
			snapForSelect();

		// T adds one point to the global tri count and saves the file at once.
		if (Input.GetKeyDown(KeyCode.T))
			addTriPoint(1);


	}

	public void updateTimer()
	{

		// Rounds up to tenths: 12.34 s gives CeilToInt(123.4) = 124, shown as "12.4s".
		timeGO.GetComponent<Text>().text = Mathf.CeilToInt(timeLevel * 10) / 10f + "s";
		// Child 1 is the fill bar. With maxTime 30 and 15 s elapsed it is half full, and it
		// reaches empty at maxTime.
		timeGO.transform.GetChild(1).GetComponent<Image>().fillAmount = 1 - timeLevel / maxTime;

		if (timeLevel >= maxTime)
		{
			// From maxTime on, both the frame image (child 0) and the text turn red.
			timeGO.transform.GetChild(0).GetComponent<Image>().color = Color.red;
			timeGO.GetComponent<Text>().color = Color.red;
		}
	}

	public void death()
	{
		// The lost guard makes death run once per level load.
		if (!lost)
		{
			lost = true;
			Debug.Log("lost");
			// Input is stopped by disabling Movement, then the player and its particle colour turn
			// black.
			FindObjectOfType<Movement>().enabled = false;

            
			player.GetComponent<SpriteRenderer>().color = Color.black;
			player.GetComponent<Rigidbody2D>().useAutoMass = false;
			player.transform.Find("_partsCube").GetComponent<ParticleSystem>().startColor = Color.black;
		}


	}

	//counts the retries of this level and shows them in the gui
	public void retryCount()
	{
		XmlWriter w;
		XmlWriterSettings wSettings = new XmlWriterSettings();
		wSettings.Indent = true;

		// The level node must be decoded before tries can be parsed as a number, and encoded again
		// below before saving.
		checkXML.doc = entschlussel64CHIFFshort(checkXML.doc);

		XmlNode curLevelXml = checkXML.doc.SelectSingleNode("//level[@id=" + levelIndex + "]");

		// The tries node is parsed as float and incremented, so the first load of a fresh level
		// shows "Try: 1" if it starts at 0.
		var tries = curLevelXml.SelectSingleNode("tries").InnerText;
		float triFloat = float.Parse(tries);
		triFloat++;
		curLevelXml.SelectSingleNode("tries").InnerText = triFloat + "";

		//SAVE
		checkXML.doc = schlussel64CHIFFshort(checkXML.doc);

		// XmlWriter.Create truncates saves.xml, so it is opened only once the node has been read.
		w = XmlWriter.Create(rootFolder + "/Container/saves.xml", wSettings);
		checkXML.doc.Save(w);
		w.Close();

		//show in gui

		triesGO.transform.GetChild(0).GetComponent<Text>().text = "Try: " + triFloat;

		// From 11 tries the counter turns red. saveLevel still grants rate3 up to 11 tries, so at
		// exactly 11 it is red yet still earns rate3.
		if(triFloat >= 11)
			triesGO.GetComponent<Image>().color = Color.red;
		

	}

	//first saves the time and object-count, then loads the won screen

	public void winAndSaveThisLevel()
	{
		// saveLevel must run before the scene changes, since it reads timeLevel and won from this
		// object.
		Debug.Log(timeLevel);

		won = levelIndex + "";
		saveLevel();
		// The won screen learns which level was finished through this static value.
		wonManager.wonIndex = levelIndex;
		Application.LoadLevel("wonScreen");
	}

	public void saveLevel()
	{
		XmlWriter w;
		XmlWriterSettings wSettings = new XmlWriterSettings();
		wSettings.Indent = true;

		//adding triangles
		float curTri = 0;


		//get node, load node
		checkXML.doc = entschlussel64CHIFFshort(checkXML.doc);

		// The node is decoded in place, so every read below sees plain numbers.
		XmlNode curLevelXml = checkXML.doc.SelectSingleNode("//level[@id=" + levelIndex + "]");

		float xmlTimeFloat = float.Parse(curLevelXml.SelectSingleNode("time").InnerText);
		float xmlObjectsFloat = float.Parse(curLevelXml.SelectSingleNode("objects").InnerText);


		float xmlRate1Float = float.Parse(curLevelXml.SelectSingleNode("rate1").InnerText);
		float xmlRate2Float = float.Parse(curLevelXml.SelectSingleNode("rate2").InnerText);
		float xmlRate3Float = float.Parse(curLevelXml.SelectSingleNode("rate3").InnerText);
		
		// A rating counts as already earned when its stored value equals levelIndex times 1, 2 or
		// 3. The stored default is 999, so for level 0 too a rating reads as earned only once written.
		bool rate1won = (levelIndex*1 == float.Parse(curLevelXml.SelectSingleNode("rate1").InnerText) );
		bool rate2won = (levelIndex*2 == float.Parse(curLevelXml.SelectSingleNode("rate2").InnerText) );
		bool rate3won = (levelIndex*3 == float.Parse(curLevelXml.SelectSingleNode("rate3").InnerText) );
		// Tries already includes this load's increment from retryCount, and rate3 compares against
		// it.
		float tries = float.Parse(curLevelXml.SelectSingleNode("tries").InnerText);






		//IF BOTH = 0, it has to save...
		if (xmlTimeFloat == 0 && xmlObjectsFloat == 0)
		{
			Debug.Log("first won");

			//save until here and screenshot
			takeScreenshot();

			//won
			curLevelXml.SelectSingleNode("won").InnerText = won + "";

			curLevelXml.SelectSingleNode("time").InnerText = timeLevel + "";
			curLevelXml.SelectSingleNode("objects").InnerText = objectsLevel + "";




			// Each rating is granted once, and each new one adds 1 to curTri. For example, on
			// level 4 with 20 s of 30, 3 objects of a 5-object limit and 2 tries, rate1=4, rate2=8
			// and rate3=12 are written and curTri becomes 3.
			if (timeLevel <= maxTime && !rate1won){
				curLevelXml.SelectSingleNode("rate1").InnerText = "" + ((levelIndex*1f));
				curTri++;
			}if (objectsLevel < linerLevel.maxObjects && !rate2won){
				curLevelXml.SelectSingleNode("rate2").InnerText = "" + ((levelIndex*2f));
				curTri++;
			}if (tries <= 11 && !rate3won)			{
				curLevelXml.SelectSingleNode("rate3").InnerText = "" + ((levelIndex*3f));
				curTri++;
			}
		}

		//else both time and objects have to be lower than saved, otherwise it's no new record
		else if (xmlTimeFloat > timeLevel && xmlObjectsFloat > objectsLevel)
		{
			Debug.Log("new record");


			//save until here and screenshot
			takeScreenshot();

			//won
			curLevelXml.SelectSingleNode("won").InnerText = won + "";

			curLevelXml.SelectSingleNode("time").InnerText = timeLevel + "";
			curLevelXml.SelectSingleNode("objects").InnerText = objectsLevel + "";
			
			if (timeLevel <= maxTime && !rate1won){
				curLevelXml.SelectSingleNode("rate1").InnerText = "" + ((levelIndex*1f));
				curTri++;
			}if (objectsLevel < linerLevel.maxObjects && !rate2won){
				curLevelXml.SelectSingleNode("rate2").InnerText = "" + ((levelIndex*2f));
				curTri++;
			}if (tries <= 11 && !rate3won){
				curLevelXml.SelectSingleNode("rate3").InnerText = "" + ((levelIndex*3f));
				curTri++;
			}
			
		}
		
		//decrypt
		string xmlTriWriter = checkXML.triNode.InnerText;
		
		xmlTriWriter = EncryptionHelper.decrypt64(xmlTriWriter);
		xmlTriWriter = EncryptionHelper.decryptChiffre(xmlTriWriter, checkXML.triPW);
		float xmlTriFloat = float.Parse(xmlTriWriter);
		
		//add
		xmlTriFloat += curTri;
		
		//re-encrypt
		xmlTriWriter = xmlTriFloat + "";
		xmlTriWriter = EncryptionHelper.encryptChiffre(xmlTriWriter, checkXML.triPW);
		xmlTriWriter = EncryptionHelper.encrypt64(xmlTriWriter);
		
		// triNode belongs to checkXML.doc, so this change goes out with the document save below.
		checkXML.triNode.InnerText = xmlTriWriter;



		//save
		checkXML.doc = schlussel64CHIFFshort(checkXML.doc);
		// saves.xml is opened for writing, and so truncated, only after everything has been read.
		w = XmlWriter.Create(rootFolder + "/Container/saves.xml", wSettings);
		checkXML.doc.Save(w);
		w.Close();


	}

	public void resetAllData()
	{
		Debug.Log("resetting...");

		// Every file in the snaps folder is deleted, including screenshots made by takeScreenshot.
		string snapPath = rootFolder + "/Container/snaps/";

		DirectoryInfo snapDir = new DirectoryInfo(snapPath);

		foreach (FileInfo snap in snapDir.GetFiles())
		{
			snap.Delete();
		}




		XmlWriter w;
		XmlWriterSettings wSettings = new XmlWriterSettings();
		wSettings.Indent = true;

		// Only won, time and objects are reset for each level id from 0 to levelList.Count - 1.
		// Tries, the three ratings and the tri count keep their current values.
		for (int i=0; i <= checkXML.levelList.Count - 1; i++){
			XmlNode curLevelXml = checkXML.doc.SelectSingleNode("//level[@id=" + i + "]");
			curLevelXml.SelectSingleNode("won").InnerText = EncryptionHelper.encryptChiffre("999", checkXML.pw);
			curLevelXml.SelectSingleNode("time").InnerText = EncryptionHelper.encryptChiffre("0", checkXML.pw);
			curLevelXml.SelectSingleNode("objects").InnerText = EncryptionHelper.encryptChiffre("0", checkXML.pw);
		}




		// The reset values, shifted by the chiffre above, are base64-encoded here, as every other
		// writer encodes them.
		checkXML.doc = schlussel64(checkXML.doc);
		// The document is saved without a preceding decode step, since this method sets the three
		// reset values itself.
		w = XmlWriter.Create(rootFolder + "/Container/saves.xml", wSettings);
		checkXML.doc.Save(w);
		w.Close();



}



	/// <summary>
	/// Logs a word passed through EncryptionHelper.Encrypt and then Decrypt with checkXML.pw, so
	/// the round trip can be compared in the console.
	/// </summary>
	public void test(string word)
	{
		string enc = EncryptionHelper.Encrypt(word, checkXML.pw);
		Debug.Log(enc);

		string dec = EncryptionHelper.Decrypt(enc, checkXML.pw);
		Debug.Log(dec);

	}


	private void takeScreenshot()
	{
		// Without a rootFolder, desktop builds fall back to Application.dataPath. The file name
		// carries the level index, so a new record replaces the earlier shot.
		if(rootFolder == null && !checkXML.android)
			rootFolder = Application.dataPath;
		Application.CaptureScreenshot(rootFolder + "/Container/snaps/snap_of_level_index_" + levelIndex + ".png");

	}

	private void snapForSelect()
	{
		// Logs the index and the one-based level number, for example index 0 as level 1.
		Debug.Log("snapped index:    " + levelIndex + "          level:      " + (levelIndex + 1f));
		if(rootFolder == null)
			rootFolder = Application.dataPath;
		// The capture path is always under Application.dataPath/Resources/levelscreens, whatever
		// rootFolder holds.
		Application.CaptureScreenshot(Application.dataPath + "/Resources/levelscreens/screen_index_" + levelIndex + ".png");

	}

	private void addTriPoint(float value)
	{
		XmlWriter w;
		XmlWriterSettings wSettings = new XmlWriterSettings();
		wSettings.Indent = true;
		// Only the in-memory tri node is read and changed here, so the file can be opened before
		// the edit. No level node is decoded, so the document is saved as it is held.
		w = XmlWriter.Create(rootFolder + "/Container/saves.xml", wSettings);

		string xmlTriWriter = checkXML.triNode.InnerText;

		xmlTriWriter = EncryptionHelper.decrypt64(xmlTriWriter);
		xmlTriWriter = EncryptionHelper.decryptChiffre(xmlTriWriter, checkXML.triPW);
		float xmlTriFloat = float.Parse(xmlTriWriter);

		xmlTriFloat += value;

		xmlTriWriter = xmlTriFloat + "";
		Debug.Log("tri changed to " + xmlTriFloat);

		xmlTriWriter = EncryptionHelper.encryptChiffre(xmlTriWriter, checkXML.triPW);
		xmlTriWriter = EncryptionHelper.encrypt64(xmlTriWriter);

		checkXML.triNode.InnerText = xmlTriWriter;

		checkXML.doc.Save(w);
		w.Close();
	}

	/// <summary>
	/// Waits half a second before and after the capture, so the scene is shown before the shot and
	/// the shot is taken before the scene changes.
	/// </summary>
	IEnumerator SnapCoro(){
		yield return new WaitForSeconds(0.5f);
		snapForSelect();
		yield return new WaitForSeconds(0.5f);
		try{
			// levelIndex + 3 equals the build index + 1, so each level loads the next scene in
			// build order. Any exception is caught and only logged.
			Application.LoadLevel(levelIndex + 3);
		}catch{
			Debug.Log("what");
		}
	}


	//unused
	XmlDocument schlussel(XmlDocument xmldoc)
	{


		// Walks level ids 0 up to levelList.Count - 1, so every id in that range must exist, or
		// SelectSingleNode returns null and the next access throws.
		for (int i = 0; i <= checkXML.levelList.Count - 1; i++)
		{
			XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + i + "]");

			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.Encrypt(tmpWon, checkXML.pw);
			curLevelXml.SelectSingleNode("won").InnerText = woN;

			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.Encrypt(tmpTime, checkXML.pw);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;

			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.Encrypt(tmpOBJ, checkXML.pw);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		}



		return xmldoc;

	}

	//unused
	XmlDocument entschlussel(XmlDocument xmldoc)
	{


		for (int i = 0; i <= checkXML.levelList.Count - 1; i++)
		{
			XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + i + "]");

			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.Decrypt(tmpWon, checkXML.pw);
			curLevelXml.SelectSingleNode("won").InnerText = woN;

			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.Decrypt(tmpTime, checkXML.pw);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;

			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.Decrypt(tmpOBJ, checkXML.pw);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		}



		return xmldoc;

	}

	/// <summary>
	/// Base64-encodes won, time and objects for every level id in levelList. resetAllData calls it
	/// after writing chiffre-encoded reset values.
	/// </summary>
	XmlDocument schlussel64(XmlDocument xmldoc)
	{


		for (int i = 0; i <= checkXML.levelList.Count - 1; i++)
		{
			XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + i + "]");

			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.encrypt64(tmpWon);
			curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.encrypt64(tmpTime);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.encrypt64(tmpOBJ);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		}



		return xmldoc;

	}

	//unused
	XmlDocument entschlussel64(XmlDocument xmldoc)
	{

		
		for (int i = 0; i <= checkXML.levelList.Count - 1; i++)
		{
			XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + i + "]");
			
			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.decrypt64(tmpWon);
			curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.decrypt64(tmpTime);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.decrypt64(tmpOBJ);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		}



		return xmldoc;
		
	}

	/// <summary>
	/// Base64-encodes only the current level's won, time and objects, with no chiffre step and no
	/// tries or rating nodes.
	/// </summary>
	XmlDocument schlussel64short(XmlDocument xmldoc)
	{
		
		

			XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + levelIndex + "]");
			
			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.encrypt64(tmpWon);
			curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.encrypt64(tmpTime);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.encrypt64(tmpOBJ);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;

		
		
		return xmldoc;
		
	}


	/// <summary>
	/// Reverses schlussel64short for the current level's won, time and objects only.
	/// </summary>
	XmlDocument entschlussel64short(XmlDocument xmldoc)
	{
		
		
		XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + levelIndex + "]");
			
			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.decrypt64(tmpWon);
			curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.decrypt64(tmpTime);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.decrypt64(tmpOBJ);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		
		
		
		return xmldoc;
		
	}

	//unused
	XmlDocument schlusselShort(XmlDocument xmldoc)
	{
		
		
		
		XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + levelIndex + "]");
			
			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.Encrypt(tmpWon, checkXML.pw);
			curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.Encrypt(tmpTime, checkXML.pw);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.Encrypt(tmpOBJ, checkXML.pw);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		
		
		
		
		
		return xmldoc;
		
	}
	//unused
	XmlDocument entschlusselShort(XmlDocument xmldoc)
	{


		XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + levelIndex + "]");
			
			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.Decrypt(tmpWon, checkXML.pw);
			curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.Decrypt(tmpTime, checkXML.pw);
			curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.Decrypt(tmpOBJ, checkXML.pw);
			curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		
		
		
		return xmldoc;
		
	}

	
	/// <summary>
	/// Encodes all six values of the current level node (won, time, objects, tries, rate1 to
	/// rate3), first with the chiffre and checkXML.pw, then base64. It must follow exactly one
	/// entschlussel64CHIFFshort, because encoding twice would leave values that the next decode
	/// cannot parse.
	/// </summary>
	XmlDocument schlussel64CHIFFshort(XmlDocument xmldoc)
	{
		
		
		
		XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + levelIndex + "]");
			
			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
			var woN = EncryptionHelper.encryptChiffre(tmpWon, checkXML.pw);
		woN = EncryptionHelper.encrypt64(woN);
		curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
			var tiMe = EncryptionHelper.encryptChiffre(tmpTime, checkXML.pw);
		tiMe = EncryptionHelper.encrypt64(tiMe);
		curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
			var oBJ = EncryptionHelper.encryptChiffre(tmpOBJ, checkXML.pw);
		oBJ = EncryptionHelper.encrypt64(oBJ);
		curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		
		var tmpTries = curLevelXml.SelectSingleNode("tries").InnerText;
		var trieS = EncryptionHelper.encryptChiffre(tmpTries, checkXML.pw);
		trieS = EncryptionHelper.encrypt64(trieS);
		curLevelXml.SelectSingleNode("tries").InnerText = trieS;



		var tmpRate1 = curLevelXml.SelectSingleNode("rate1").InnerText;
		var raTe1 = EncryptionHelper.encryptChiffre(tmpRate1, checkXML.pw);
		raTe1 = EncryptionHelper.encrypt64(raTe1);
		curLevelXml.SelectSingleNode("rate1").InnerText = raTe1;
		
		var tmpRate2 = curLevelXml.SelectSingleNode("rate2").InnerText;
		var raTe2 = EncryptionHelper.encryptChiffre(tmpRate2, checkXML.pw);
		raTe2 = EncryptionHelper.encrypt64(raTe2);
		curLevelXml.SelectSingleNode("rate2").InnerText = raTe2;
		
		var tmpRate3 = curLevelXml.SelectSingleNode("rate3").InnerText;
		var raTe3 = EncryptionHelper.encryptChiffre(tmpRate3, checkXML.pw);
		raTe3 = EncryptionHelper.encrypt64(raTe3);
		curLevelXml.SelectSingleNode("rate3").InnerText = raTe3;
				return xmldoc;
		
	}







	/// <summary>
	/// Undoes schlussel64CHIFFshort by taking the same six nodes through base64 first, then the
	/// chiffre, in the reverse of the encode order. The node stays decoded in checkXML.doc until
	/// the matching encode call, and every caller here encodes again before saving.
	/// </summary>
	XmlDocument entschlussel64CHIFFshort(XmlDocument xmldoc)
	{
		
		
		XmlNode curLevelXml = xmldoc.SelectSingleNode("//level[@id=" + levelIndex + "]");
			
			var tmpWon = curLevelXml.SelectSingleNode("won").InnerText;
		var woN = EncryptionHelper.decrypt64(tmpWon);
		woN = EncryptionHelper.decryptChiffre(woN, checkXML.pw);
		curLevelXml.SelectSingleNode("won").InnerText = woN;
			
			var tmpTime = curLevelXml.SelectSingleNode("time").InnerText;
		var tiMe = EncryptionHelper.decrypt64(tmpTime);
		tiMe = EncryptionHelper.decryptChiffre(tiMe, checkXML.pw);
		curLevelXml.SelectSingleNode("time").InnerText = tiMe;
			
			var tmpOBJ = curLevelXml.SelectSingleNode("objects").InnerText;
		var oBJ = EncryptionHelper.decrypt64(tmpOBJ);
		oBJ = EncryptionHelper.decryptChiffre(oBJ, checkXML.pw);
		curLevelXml.SelectSingleNode("objects").InnerText = oBJ;
		
		var tmpTries = curLevelXml.SelectSingleNode("tries").InnerText;
		var trieS = EncryptionHelper.decrypt64(tmpTries);
		trieS = EncryptionHelper.decryptChiffre(trieS, checkXML.pw);
		curLevelXml.SelectSingleNode("tries").InnerText = trieS;



		var tmpRate1 = curLevelXml.SelectSingleNode("rate1").InnerText;
		var raTe1 = EncryptionHelper.decrypt64(tmpRate1);
		raTe1 = EncryptionHelper.decryptChiffre(raTe1, checkXML.pw);
		curLevelXml.SelectSingleNode("rate1").InnerText = raTe1;
		
		var tmpRate2 = curLevelXml.SelectSingleNode("rate2").InnerText;
		var raTe2 = EncryptionHelper.decrypt64(tmpRate2);
		raTe2 = EncryptionHelper.decryptChiffre(raTe2, checkXML.pw);
		curLevelXml.SelectSingleNode("rate2").InnerText = raTe2;
		
		var tmpRate3 = curLevelXml.SelectSingleNode("rate3").InnerText;
		var raTe3 = EncryptionHelper.decrypt64(tmpRate3);
		raTe3 = EncryptionHelper.decryptChiffre(raTe3, checkXML.pw);
		curLevelXml.SelectSingleNode("rate3").InnerText = raTe3;
		return xmldoc;
		
	}

}
