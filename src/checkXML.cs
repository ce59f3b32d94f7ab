using UnityEngine;
using System.IO;
using System.Xml;
using UnityEngine.SceneManagement;

/// <summary>
/// Class for handling the save-file and objects that change.
/// </summary>
public class checkXML : MonoBehaviour {
    /// <summary>
    /// Base path for all save data; set in Awake before loadXML, so calling loadXML or createXML
    /// earlier would build paths on a null prefix.
    /// </summary>
    public static string rootFolder;

    /// <summary>
    /// The XmlNode fields below point into doc; they stay valid only until doc is loaded again.
    /// </summary>
    public static XmlNode root;
    public static XmlNodeList levelList;
    public static XmlNode triNode;
    public static XmlNode disclaimerNodeOpen;
    public static XmlNode soundNode;

    public static bool android = false; // debug mode if false

    public static XmlDocument doc = new XmlDocument();

    public static string pw = "SAVE_PASSWORD_PLACEHOLDER";
    public static string triPW = "TRIPOINTS_PASSWORD_PLACEHOLDER";

    public static int totalLevelCount = 100; // number of playable levels
    public static int levelsDone = 50; // should be default 0; level unlock test

    public static bool audioStatus = true; // holds value if audio should be played

    /// <summary>
    /// Check for file and creation if non-existence and load document setting static variables.
    /// </summary>
    private void Awake() {

        // Folders must exist before loadXML, since DirectoryInfo.GetFiles throws on a missing
        // directory.
        setRootAndFolders();

        loadXML();
    }

    /// <summary>
    /// setting folders location and directory check on android version.
    /// </summary>
    private void setRootAndFolders() {
        // always android in DEP build
        android = true;

        rootFolder = Application.persistentDataPath;

        // Directory.CreateDirectory is idempotent, so the Exists check only skips a needless call.
        if(!Directory.Exists(rootFolder + "/Container/")) {
            Directory.CreateDirectory(rootFolder + "/Container/");
        }

        if(!Directory.Exists(rootFolder + "/Container/snaps/")) {
            Directory.CreateDirectory(rootFolder + "/Container/snaps/");
        }

        
    }

    /// <summary>
    /// check for tripoints, level status and set static variables.
    /// </summary>
    public static void loadXML() {
        // Any .xml file counts as present, yet only saves.xml is read; a stray other .xml file
        // with no saves.xml makes doc.Load throw, and the catch then rewrites saves.xml with
        // defaults.
        DirectoryInfo d = new DirectoryInfo(rootFolder + "/Container/"); // directory to check
        FileInfo[] xFiles = d.GetFiles("*.xml"); // get files with xml
        if(xFiles.Length == 0) { // no file found
            Debug.Log("no file");
            createXML(); // create new
            doc.Load(rootFolder + "/Container/saves.xml"); // load new 
        } else {
            try {
                doc.Load(rootFolder + "/Container/saves.xml"); // load existing

                // An XmlDocument load of well-formed XML always has a child, so damaged files
                // arrive in the catch, not here.
                if(doc.ChildNodes.Count == 0) { // empty document, xml-file error
                    Debug.Log("empty?");
                }


            } catch { // empty document, xml-file error
                // Overwriting discards every stored score; any parse or IO failure of the existing
                // file leads here.
                createXML(); // create new with default values
                Debug.Log("empty overwritten");
            }
            
        }

        // Reloads in every branch, so the freshly created file is read even after the catch path.
        doc.Load(rootFolder + "/Container/saves.xml"); // load existing
        root = doc.DocumentElement;
        // "//level" searches the whole document, so level nodes nested anywhere are counted, not
        // only children of saves.
        levelList = root.SelectNodes("//level");

        triNode = root.SelectSingleNode("tripoints");

        disclaimerNodeOpen = root.SelectSingleNode("disclaimer");

        // sound node 0 = off, 1 = on
        soundNode = root.SelectSingleNode("sound");
        // Any text other than "1", including an empty node, means audio off. A file without a
        // sound element makes soundNode null and this line throws.
        if(soundNode.InnerText == "1") {
            Debug.Log("audio on");
            audioStatus = true;
        } else {
            audioStatus = false;
            Debug.Log("audio off");
        }

        Debug.Log("file: " + levelList.Count + " levelnodes");


    }
    /// <summary>
    /// Create a new xml-document with default values.
    /// </summary>
    public static void createXML() {
        // One level node per index; ids run 0 to nodeCount - 1, so 100 gives ids "0" to "99".
        int nodeCount = totalLevelCount; // number of levels, loaded from variable, should be 100.

        // Local doc shadows the static one; the static doc is only filled by the later Load in
        // loadXML.
        XmlDocument doc = new XmlDocument();

        XmlNode saves, levelNode, wonNode, timeNode, objectsNode, triesNode, rate1Node, rate2Node, rate3Node, disclaimerNode, triNode, soundNode;
        XmlAttribute lvlAttr;

        XmlWriterSettings settings = new XmlWriterSettings(); // writing the xml with indentation for readability
        settings.Indent = true;
        // Creating the writer truncates saves.xml at once, so an exception before Save leaves an
        // empty file that the next loadXML catch path regenerates.
        XmlWriter writer = XmlWriter.Create(rootFolder + "/Container/saves.xml", settings);

       

        // new nodes
        saves = doc.CreateElement("saves"); // general tree-node
        doc.AppendChild(saves);

        // values to save
        string wonText = EncryptionHelper.encryptChiffre("999", pw); // default;  999 seconds
        // Base64 wrapping keeps the shifted characters, which may be control or non-ASCII,
        // storable as element text.
        wonText = EncryptionHelper.encrypt64(wonText); // convert to base64
        string defText = EncryptionHelper.encryptChiffre("0", pw); // default 0
        defText = EncryptionHelper.encrypt64(defText); // convert to base64

        string triText = EncryptionHelper.encryptChiffre("0", triPW); // wrong password is not important for tripoints, because chiffre-crack not possible to calculate, right now
        triText = EncryptionHelper.encrypt64(triText); // convert to base64

        //comments
        saves.AppendChild(doc.CreateComment("Do not change."));
        saves.AppendChild(doc.CreateComment("Note that any changed value can destroy all of your saved-progress."));


        // tripoints
        triNode = doc.CreateElement("tripoints");
        // triNode, soundNode and disclaimerNode here are locals shadowing the static fields; the
        // statics are only set by loadXML.
        triNode.InnerText = triText; // node to store the tripoints
        saves.AppendChild(triNode);

        // disclaimer
        disclaimerNode = doc.CreateElement("disclaimer");
        // "1" marks the disclaimer as still to show; markDisclaimerAsAccepted sets it to "0".
        disclaimerNode.InnerText = "1";
        saves.AppendChild(disclaimerNode);

        // sound
        soundNode = doc.CreateElement("sound");
        soundNode.InnerText = "1"; // 1 = on, 0 = off
        saves.AppendChild(soundNode);


        // levelNodes with attribute and 7 other nodes for each level
        for(int i = 0; i <= nodeCount - 1; i++) {

            // create level-node with attribute
            levelNode = doc.CreateElement("level"); // levelnode level
            lvlAttr = doc.CreateAttribute("id"); //attr 0
            lvlAttr.InnerText = string.Empty + i; // values from 0 to 99 as string
            levelNode.Attributes.Append(lvlAttr);
            saves.AppendChild(levelNode);

            //wonNode
            wonNode = doc.CreateElement("won");
            // All levels share the same precomputed strings, so the cipher runs only three times
            // regardless of level count.
            wonNode.InnerText = wonText; // encrypted value should be "999" in Chiffre, as default
            levelNode.AppendChild(wonNode);

            //timeNode
            timeNode = doc.CreateElement("time");
            timeNode.InnerText = defText; // encrypted value should be "0" in Chiffre, as default
            levelNode.AppendChild(timeNode);

            // objectsNode
            objectsNode = doc.CreateElement("objects");
            objectsNode.InnerText = defText; // encrypted value should be "0" in Chiffre, as default
            levelNode.AppendChild(objectsNode);

            // triesNode
            triesNode = doc.CreateElement("tries");
            triesNode.InnerText = defText; // encrypted value should be "0" in Chiffre, as default
            levelNode.AppendChild(triesNode);

            // rate1Node
            rate1Node = doc.CreateElement("rate1");
            rate1Node.InnerText = wonText; // encrypted value should be "999" in Chiffre, as default
            levelNode.AppendChild(rate1Node);

            // rate2Node
            rate2Node = doc.CreateElement("rate2");
            rate2Node.InnerText = wonText; // encrypted value should be "999" in Chiffre, as default
            levelNode.AppendChild(rate2Node);

            // rate3Node
            rate3Node = doc.CreateElement("rate3");
            rate3Node.InnerText = wonText; // encrypted value should be "999" in Chiffre, as default
            levelNode.AppendChild(rate3Node);

        }

        doc.Save(writer); // save the document
        writer.Close(); // close the document

        Debug.Log("...file created with " + nodeCount + " levels.");
    }

    /// <summary>
    /// set xml-value to 0, to mark the disclaimer message as accepted and used.
    /// </summary>
    public void markDisclaimerAsAccepted() {
        XmlWriter writer;

        XmlWriterSettings settings = new XmlWriterSettings(); // writing the xml with indentation for readability
        settings.Indent = true;
        // Like createXML, opening the writer empties the file before doc is written back, so doc
        // must already hold the full tree.
        writer = XmlWriter.Create(rootFolder + "/Container/saves.xml", settings);

        if(disclaimerNodeOpen != null) { // value 0 represents that disclaimer was shown and can't be used
            disclaimerNodeOpen.InnerText = "0";
        }
       

        doc.Save(writer); // save the document
        writer.Close(); // close the document
    }

    /// <summary>
    /// toggles sound on and off.
    /// </summary>
    public static void audioStatusSwitch() {

        XmlWriter writer;

        XmlWriterSettings settings = new XmlWriterSettings(); // writing the xml with indentation for readability
        settings.Indent = true;
        writer = XmlWriter.Create(rootFolder + "/Container/saves.xml", settings);

        if(soundNode != null) { // value 0 represents sound off, 1 sound on

            // Anything but "0" is treated as on and switched off, so an odd value resolves to "0"
            // after one toggle.
            if(soundNode.InnerText == "0") {
                audioStatus = true;
                soundNode.InnerText = "1";
            } else {
                audioStatus = false;
                soundNode.InnerText = "0";
            }
            
        }


        // Saves even when soundNode is null, rewriting the file unchanged.
        doc.Save(writer); // save the document
        writer.Close(); // close the document

    }
}
