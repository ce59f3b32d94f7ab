/*
 * Checks that adding checkXML writes a save file with 100 levels and a snaps folder when none
 * exists, and loads rather than rewrites the file when one does.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveFileTests
{
    [Fact]
    public void AwakeCreatesTheSaveFileOnceAndThenLoadsIt()
    {
        // Pointing persistentDataPath at a new temporary folder, without Play.Fresh, gives the
        // first component no file to start from.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        new GameObject("_first").AddComponent<checkXML>();
        string saves = Application.persistentDataPath + "/Container/saves.xml";
        Assert.True(Directory.Exists(Application.persistentDataPath + "/Container/snaps"));
        XmlDocument written = new XmlDocument();
        written.Load(saves);
        Assert.Equal(100, written.SelectNodes("//level").Count);

        // An appended comment marks the file. Its survival shows the second component did not
        // rewrite it, yet that component still loaded 100 levels.
        File.AppendAllText(saves, "<!-- kept -->");
        new GameObject("_second").AddComponent<checkXML>();
        Assert.EndsWith("<!-- kept -->", File.ReadAllText(saves));
        Assert.Equal(100, checkXML.levelList.Count);
    }
}
