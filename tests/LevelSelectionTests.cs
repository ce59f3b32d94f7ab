/*
 * Checks the level selection scene (build index 1), reading its labels, level buttons and preview
 * image by object name. Each child of _levels is one level button, and child x stands for build
 * index x + 2. Progress is made with Play.Win before the scene is opened. The tests cover the
 * opening state, selecting, starting or leaving a level, the message box after all 50 levels are
 * won, the mode that opens every level, and wiping saved data from inside a level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests
{
    static Transform Level(int x) => Play.Find("_levels").transform.GetChild(x);

    [Fact]
    public void OpeningShowsPointsLocksAndSelectsTheFirstOpenLevel()
    {
        Play.Fresh();
        Play.Load(1);
        Assert.Equal("0", Play.Text("_count"));
        Assert.True(Level(0).GetComponent<Button>().interactable);
        Assert.Null(Level(0).Find("_lock(Clone)"));
        Assert.False(Level(1).GetComponent<Button>().interactable);
        Assert.NotNull(Level(1).Find("_lock(Clone)"));
        Assert.False(Level(0).Find("_checker").GetComponent<Image>().enabled);
        Assert.Equal("This is your first Level. Prepare for your journey!", Play.Text("_info"));
        Assert.Equal("screen_index_0", Play.Get<Image>("_snap").sprite.name);
        Assert.Equal(-85, Play.Find("_levels").transform.localPosition.y);
        Assert.Null(Play.Find("_message"));
    }

    [Fact]
    public void SelectingStartingAndGoingBack()
    {
        Play.Fresh();
        Play.Load(1);
        Play.Send("_levelManager", "selectLevel", "5");
        Assert.Equal("Your elements can't be moved until you release!", Play.Text("_info"));
        Assert.Equal("screen_index_3", Play.Get<Image>("_snap").sprite.name);
        // Set beforehand so the check after loading shows that startLevel clears it.
        Buttons.repeating = true;
        Play.Send("_levelManager", "startLevel");
        // Application.LoadLevel only records a pending load, so a frame must run before
        // loadedLevel changes.
        Play.Frames(1);
        Assert.Equal(5, Application.loadedLevel);
        Assert.False(Buttons.repeating);

        Play.Load(1);
        Play.Send("_levelManager", "exitButton");
        Play.Frames(1);
        Assert.Equal(0, Application.loadedLevel);
        Play.Load(1);
        Engine.Key(KeyCode.Escape);
        Play.Frames(1);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void AllLevelsWonShowsTheMessageBoxThatTurnsIntoTheRatingQuestion()
    {
        Play.Fresh();
        // Build indices 2 to 51 are the 50 levels. The 150 points asserted below are three per
        // win.
        for (int level = 0; level < 50; level++) Play.Win(level + 2);
        Play.Load(1);
        Assert.NotNull(Play.Find("_message"));
        Assert.Equal("This is your first Level. Prepare for your journey!", Play.Text("_info"));
        Assert.Equal("150", Play.Text("_count"));
        Play.Send("_levelManager", "cool");
        Assert.Equal("Would you like to rate Tryangle it! ?", Play.Text("_messageText"));
        Assert.Null(Play.Find("_cool"));
        Assert.NotNull(Play.Find("_rate"));
        Assert.NotNull(Play.Find("_noRate"));
        // The stub's OpenURL writes to the console, which Play.Output captures. Choosing to rate
        // also closes the box.
        Assert.Contains("OpenURL: https://", Play.Output(() => Play.Send("_levelManager", "openStoreSite")));
        Assert.Null(Play.Find("_message"));
    }

    [Fact]
    public void AllLevelsModeOpensEveryLevel()
    {
        Play.Fresh("--all-levels");
        Play.Load(0);
        Play.Load(1);
        for (int x = 0; x < 50; x++)
        {
            Assert.True(Level(x).GetComponent<Button>().interactable);
            Assert.Null(Level(x).Find("_lock(Clone)"));
        }
    }

    [Fact]
    public void ResetAllDataLeavesNoLevelWon()
    {
        Play.Fresh();
        Play.Win(2);
        Play.Win(3);
        Play.Load(2);
        // Sent from inside a level (build index 2); it must also delete the saved snapshots.
        Play.Send("_level", "resetAllData");
        Assert.Empty(System.IO.Directory.GetFiles(Application.persistentDataPath + "/Container/snaps"));
        Play.Load(1);
        Assert.All(Enumerable.Range(0, 50), x => Assert.False(Level(x).Find("_checker").GetComponent<Image>().enabled));
        Assert.Equal("This is your first Level. Prepare for your journey!", Play.Text("_info"));
        Assert.Null(Play.Find("_message"));
    }
}
