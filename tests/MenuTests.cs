/*
 * Runs the menu scene and the save file through the Play helpers and asserts what the player sees
 * and what lands in saves.xml. Every check reads the save values back from disk. Level fields are
 * decoded from base64 and then the chiffre with checkXML.pw, while the disclaimer and sound flags
 * are stored as plain text. Each scene test starts from Play.Fresh, so its new temporary folder
 * holds no save file unless the test writes one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuStartsWithTheDisclaimerAndStartLoadsTheLevelSelection()
    {
        Play.Fresh();
        Play.Load(0);
        Assert.NotNull(Play.Find("_disclaimer"));
        // menuStart only changes the scene after a frame, moving to build index 1 with its level
        // manager.
        Play.Send("_menu", "menuStart");
        Play.Frames(1);
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Play.Find("_levelManager"));
    }

    [Fact]
    public void FreshSaveHoldsEncodedDefaultsAndAMalformedOneIsWrittenAnew()
    {
        Play.Fresh();
        Directory.CreateDirectory(Application.persistentDataPath + "/Container");
        // An unclosed element makes the file malformed. Loading the menu is expected to replace it
        // with defaults for 100 levels: the first four fields decode to 999, the last three to 0,
        // and tripoints, decoded with its own key, to 0.
        File.WriteAllText(Play.SaveFile, "<saves><level id=\"0\">");
        Play.Load(0);
        for (int level = 0; level < 100; level++)
        {
            foreach (string field in new[] { "won", "rate1", "rate2", "rate3" }) Assert.Equal("999", Play.Saved(level, field));
            foreach (string field in new[] { "time", "objects", "tries" }) Assert.Equal("0", Play.Saved(level, field));
        }
        Assert.Equal(100, checkXML.levelList.Count);
        Assert.Equal("0", Play.TriPoints);
        Assert.Equal("1", Play.Saved("//disclaimer"));
        Assert.Equal("1", Play.Saved("//sound"));
    }

    [Fact]
    public void MenuShowsTheVersionTheDisclaimerAndTheSavedSound()
    {
        Play.Fresh();
        Play.Load(0);
        Assert.Equal("v1.0", Play.Text("_version"));
        Assert.NotNull(Play.Find("_disclaimer"));
        Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
        Assert.NotNull(Play.Find("_audioOn"));
        // While the disclaimer shows, the start button is not interactable.
        Assert.False(Play.Get<Button>("_startButton").interactable);
    }

    [Fact]
    public void AcceptingTheDisclaimerIsSavedAndRememberedAtTheNextStart()
    {
        Play.Fresh();
        Play.Load(0);
        // After acceptance the stored flag is 0, and a reload shows no disclaimer and leaves
        // start, options and exit usable.
        Play.Send("_menu", "acceptDisclaimer");
        Play.Send("_menu", "markDisclaimerAsAccepted");
        Assert.Null(Play.Find("_disclaimer"));
        Assert.Equal("0", Play.Saved("//disclaimer"));
        Play.Load(0);
        Assert.Null(Play.Find("_disclaimer"));
        foreach (string button in new[] { "_startButton", "_optionsButton", "_exitButtonGO" })
            Assert.True(Play.Get<Button>(button).interactable);
    }

    [Fact]
    public void AudioSwitchIsSavedFollowedAndReadBack()
    {
        Play.Fresh();
        Play.Load(0);
        // switchAudio writes the flag, disables the camera's listener and removes the on-icon. The
        // disabled listener survives a reload, and a second switch restores 1.
        Play.Send("_menu", "switchAudio");
        Assert.Equal("0", Play.Saved("//sound"));
        Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
        Assert.Null(Play.Find("_audioOn"));
        Play.Load(0);
        Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
        Play.Send("_menu", "switchAudio");
        Assert.Equal("1", Play.Saved("//sound"));
        Assert.NotNull(Play.Find("_audioOn"));
    }

    [Fact]
    public void RepairWritesTheDefaultsLoadsThemAndQuitsThreeSecondsLater()
    {
        Play.Fresh();
        Play.Load(0);
        Play.Send("_menu", "markDisclaimerAsAccepted");
        Play.Send("_menu", "switchAudio");
        // repairXML puts both the accepted disclaimer and the muted sound back to 1 and leads to
        // quitting: quit is still off after 149 frames and on at the 150th.
        Play.Send("_menu", "repairXML");
        Assert.Equal("1", Play.Saved("//disclaimer"));
        Assert.Equal("1", checkXML.soundNode.InnerText);
        Assert.True(checkXML.audioStatus);
        Play.Frames(149);
        Assert.False(Engine.quit);
        Play.Frames(1);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ExitQuitsAndTheStorePagePrintsItsAddress()
    {
        Play.Fresh();
        Play.Load(0);
        // Play.Output captures the console, where the store call writes its URL.
        Assert.Contains("OpenURL: https://", Play.Output(() => Play.Send("_menu", "openStoreSite")));
        Assert.False(Engine.quit);
        Play.Send("_menu", "exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EncryptionGivesBackItsInput()
    {
        Assert.Equal("12.5", EncryptionHelper.Decrypt(EncryptionHelper.Encrypt("12.5", checkXML.pw), checkXML.pw));
        Assert.Equal("täst", EncryptionHelper.decrypt64(EncryptionHelper.encrypt64("täst")));
        // The round trip is checked with a non-ASCII text and key, and an empty key leaves the
        // text unchanged both ways.
        string wraps = "\u00fe~0", key = "\u00f0z";
        Assert.Equal(wraps, EncryptionHelper.decryptChiffre(EncryptionHelper.encryptChiffre(wraps, key), key));
        Assert.Equal("999", EncryptionHelper.encryptChiffre("999", ""));
        Assert.Equal("999", EncryptionHelper.decryptChiffre("999", ""));

        Play.Fresh();
        Play.Load(2);
        // The level's test message prints two lines: the second is the input as given, and the
        // first is something other than it.
        string[] lines = Play.Output(() => Play.Send("_level", "test", "hello")).Split('\n');
        Assert.Equal("hello", lines[1].Trim());
        Assert.NotEqual("hello", lines[0].Trim());
    }
}
