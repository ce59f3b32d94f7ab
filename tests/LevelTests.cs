/*
 * Drives level scenes through the Play and Engine helpers: mouse strokes, button messages sent by
 * name, collisions and triggers raised by hand, and stepped frames. Results are then read back as
 * text, colours, components and saved values. Build index 2 keeps its saved data in slot 0 and
 * build index 5 in slot 3, the build index minus 2. Because Application.LoadLevel only records a
 * pending load, a frame is stepped before loadedLevel is checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static Color Blue => Scenes.blue;

    [Fact]
    public void EnteringCountsATryAndTheTimerRunsOnceDrawingStarts()
    {
        Play.Fresh();
        // Every load of build index 2 counts one try. The tenth still shows a white badge and the
        // eleventh turns it red; the count is saved in slot 0.
        for (int tries = 1; tries <= 10; tries++) Play.Load(2);
        Assert.Equal("Try: 10", Play.Text("_triesText"));
        Assert.Equal(Color.white, Play.Get<Image>("_tries").color);
        Play.Load(2);
        Assert.Equal("Try: 11", Play.Text("_triesText"));
        Assert.Equal("11", Play.Saved(0, "tries"));
        Assert.Equal(Color.red, Play.Get<Image>("_tries").color);

        // Before any stroke the clock stays at 0s, however many frames pass.
        Play.Frames(50);
        Assert.Equal("0s", Play.Text("_time"));
        Play.Stroke(0, 0, 2, 0);
        Play.Frames(50);
        Image bar = Play.Find("_time").transform.GetChild(1).GetComponent<Image>();
        // After 50 running frames the bar has lost about 4 percent. The 1500 further frames empty
        // it and turn the time text red.
        Assert.InRange(bar.fillAmount, 0.95f, 0.97f);
        Assert.Equal(Color.black, Play.Get<Text>("_time").color);
        Play.Frames(1500);
        Assert.Equal(0, bar.fillAmount);
        Assert.Equal(Color.red, Play.Get<Text>("_time").color);
    }

    [Fact]
    public void StrokeBecomesACountedShapeWhileTheInkDrainsAndRefills()
    {
        Play.Fresh();
        Play.Load(2);
        // The stroke gets one mouse position per frame. After the pen has moved two units, the
        // tank reads about 0.994; on release it refills.
        Engine.Mouse(new Vector3(0, 0, 0));
        Engine.MouseButton(true);
        Play.Frames(1);
        Engine.Mouse(new Vector3(1, 0, 0));
        Play.Frames(1);
        Engine.Mouse(new Vector3(2, 0, 0));
        Play.Frames(1);
        Assert.Equal(0.994f, Play.Get<Image>("_tank").fillAmount, 3);
        Engine.Mouse(new Vector3(3, 1, 0));
        Play.Frames(1);
        Engine.MouseButton(false);
        Play.Frames(1);

        GameObject shape = Assert.Single(Play.All("_shape(Clone)"));
        Assert.False(shape.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(8, shape.layer);
        // Four stroke points give eight mesh vertices and eight outline points, two per point. The
        // shape goes on layer 8 with the first physics material.
        Assert.Equal(8, shape.GetComponent<SkinnedMeshRenderer>().sharedMesh.vertices.Length);
        Assert.Equal(8, shape.GetComponent<PolygonCollider2D>().points.Length);
        Assert.Same(Play.Get<Liner>("_liner").physicmaterial[0], shape.GetComponent<PolygonCollider2D>().sharedMaterial);
        Assert.Equal("1/5", Play.Text("_objects"));
        Assert.Equal(1, Play.Get<Image>("_tank").fillAmount);
    }

    [Fact]
    public void ClickMakesAFallingDotAndAStrokeEndingNearItsStartIsClosed()
    {
        Play.Fresh();
        Play.Load(2);
        // A plain click becomes a falling dot with a circle collider. It isn't counted in the
        // objects label and is gone within 50 frames.
        Play.Stroke(0, 0);
        GameObject dot = Assert.Single(Play.All("_shape(Clone)"));
        Assert.NotNull(dot.GetComponent<CircleCollider2D>());
        Assert.False(dot.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("0/5", Play.Text("_objects"));
        Play.Frames(50);
        Assert.Empty(Play.All("_shape(Clone)"));

        // The stroke ends 0.2 units from its start. An open four-point stroke gives 8 and 8, as
        // above, so 7 vertices and 9 outline points show the closed path was taken.
        Play.Stroke(0, 0, 2, 0, 2, 2, 0.2f, 0.2f);
        GameObject shape = Assert.Single(Play.All("_shape(Clone)"));
        Assert.Equal(7, shape.GetComponent<SkinnedMeshRenderer>().sharedMesh.vertices.Length);
        Assert.Equal(9, shape.GetComponent<PolygonCollider2D>().points.Length);
        Assert.Equal("1/5", Play.Text("_objects"));

        // A stroke only 0.4 long still becomes a counted, falling shape with a four-point outline.
        Play.Stroke(0, 5, 0.4f, 5);
        GameObject drag = Play.All("_shape(Clone)")[1];
        Assert.Equal(4, drag.GetComponent<PolygonCollider2D>().points.Length);
        Assert.False(drag.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(8, drag.layer);
        Assert.Equal("2/5", Play.Text("_objects"));
        // Three points give 6 vertices. The 12 triangle indices are two triangles for each of the
        // two segments.
        Play.Stroke(0, 8, 2, 8, 4, 8);
        Mesh next = Play.All("_shape(Clone)")[2].GetComponent<SkinnedMeshRenderer>().sharedMesh;
        Assert.Equal(6, next.vertices.Length);
        Assert.Equal(12, next.triangles.Length);
    }

    [Fact]
    public void NothingIsDrawnOutsideTheAreaOnAColliderOrPastTheCap()
    {
        Play.Fresh();
        Play.Load(2);
        // These strokes lie outside the drawing area or on an existing collider, so neither makes
        // a shape.
        Play.Stroke(30, 0, 32, 0);
        Play.Stroke(-18, -7, -16, -7);
        Assert.Empty(Play.All("_shape(Clone)"));
        // Five strokes reach the cap of 5, which turns the label and its icon red. The sixth
        // stroke adds no shape.
        for (int k = 0; k < 5; k++) Play.Stroke(0, 2 * k, 2, 2 * k, 4, 2 * k);
        Assert.Equal("5/5", Play.Text("_objects"));
        Assert.Equal(Color.red, Play.Get<Text>("_objects").color);
        Assert.Equal(Color.red, Play.Get<Image>("_objectsImage").color);
        Play.Stroke(0, -4, 2, -4, 4, -4);
        Assert.Equal(5, Play.All("_shape(Clone)").Length);
    }

    [Fact]
    public void MaterialsSetMassColourAndPhysicsAndTheSliderSetsTheWidth()
    {
        Play.Fresh();
        Play.Load(2);
        Liner liner = Play.Get<Liner>("_liner");
        // Material 1 turns the tank green. The slider value 0.3 sets how far the outline lies from
        // the stroke line, checked with Math.Abs because its side is not asserted.
        Play.Send("_liner", "changeMaterial", "1");
        Play.Send("_liner", "onChangeSlider", "0.3");
        Assert.Equal(Color.green, Play.Get<Image>("_tank").color);
        Play.Stroke(0, 0, 2, 0, 4, 0);
        GameObject shape = Play.All("_shape(Clone)")[0];
        Assert.Equal(0.7f, shape.GetComponent<Rigidbody2D>().mass, 3);
        Assert.Same(liner.physicmaterial[1], shape.GetComponent<PolygonCollider2D>().sharedMaterial);
        Assert.Equal(0.3f, Math.Abs(shape.GetComponent<PolygonCollider2D>().points[1].y), 3);
        Play.Send("_liner", "changeMaterial", "2");
        Assert.Equal(4, liner.massfactor);
        Assert.Equal(Blue, Play.Get<Image>("_tank").color);
        Play.Send("_liner", "changeMaterial", "0");
        Assert.Equal(1, liner.massfactor);
        Assert.Equal(Color.cyan, Play.Get<Image>("_tank").color);
    }

    [Fact]
    public void PlayDrawPauseRepeatAndExit()
    {
        Play.Fresh();
        Play.Load(2);
        // playLevel hands control from drawing to the player and swaps the button groups; drawMode
        // undoes both.
        Play.Send("_liner", "playLevel");
        Assert.False(Play.Get<Liner>("_liner").enabled);
        Assert.True(Play.Get<Movement>("Player").enabled);
        Assert.Null(Play.Find("_buttonsDraw"));
        Assert.NotNull(Play.Find("_buttonsPlay"));
        Play.Send("_liner", "drawMode");
        Assert.True(Play.Get<Liner>("_liner").enabled);
        Assert.False(Play.Get<Movement>("Player").enabled);
        Assert.Null(Play.Find("_buttonsPlay"));

        Play.Stroke(0, 0, 2, 0);
        levelData level = Play.Get<levelData>("_level");
        // pauseGame toggles: the first call freezes timeLevel for 10 frames, and the second lets
        // it run on.
        Play.Send("_liner", "pauseGame");
        float paused = level.timeLevel;
        Play.Frames(10);
        Assert.Equal(paused, level.timeLevel);
        Play.Send("_liner", "pauseGame");
        Play.Frames(10);
        Assert.True(level.timeLevel > paused);

        // Material, width and a pause are set before repeatButton. The reload is then checked to
        // keep the first two, undo the pause and count a second try.
        Play.Send("_liner", "changeMaterial", "2");
        Play.Send("_liner", "onChangeSlider", "0.4");
        Play.Send("_liner", "pauseGame");
        Play.Send("_liner", "repeatButton");
        Play.Frames(1);
        Assert.Equal("Try: 2", Play.Text("_triesText"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(4, Play.Get<Liner>("_liner").massfactor);
        Assert.Equal(0.4f, Play.Get<Liner>("_liner").pointScale);
        Assert.Equal(0.4f, Play.Get<Slider>("_slider").value);
        Assert.Equal(Blue, Play.Get<Image>("_tank").color);

        Play.Send("_liner", "jumpButton");
        Assert.Equal(10, Play.Get<Rigidbody2D>("Player").velocity.y);
        Play.Send("_liner", "pauseGame");
        // Leaving from a paused game must also put timeScale back to 1.
        Play.Send("_liner", "exitButton");
        Play.Frames(1);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BallRollsJumpsTwiceUntilItLandsAndHardHitsMakeParticles()
    {
        Play.Fresh();
        Play.Load(2);
        Play.Send("_liner", "playLevel");
        GameObject player = Play.Find("Player");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // The move buttons set a speed of 4 and flip localScale.x to the direction of travel.
        // After release, a stopped body stays at rest.
        Play.Send("Player", "moveRightDown");
        Play.Frames(1);
        Assert.Equal(4, body.velocity.x);
        Assert.Equal(1, player.transform.localScale.x);
        Play.Send("Player", "moveRightUp");
        Play.Send("Player", "moveLeftDown");
        Play.Frames(1);
        Assert.Equal(-4, body.velocity.x);
        Assert.Equal(-1, player.transform.localScale.x);
        Play.Send("Player", "moveLeftUp");
        body.velocity = new Vector2(0, 0);
        Play.Frames(1);
        Assert.Equal(0, body.velocity.x);

        ParticleSystem parts = player.transform.GetChild(0).GetComponent<ParticleSystem>();
        // Three W presses give only two jumps of 10 particles each, so the count stops at 20.
        for (int i = 0; i < 3; i++)
        {
            Engine.Key(KeyCode.W);
            Play.Frames(1);
        }
        Assert.Equal(20, parts.particleCount);
        // Touching the goal allows no new jump. Touching the ground does, adding 10 more
        // particles.
        Engine.Collide(player, Play.Find("_goal"), 1);
        Play.Send("_liner", "jumpButton");
        Assert.Equal(20, parts.particleCount);
        Engine.Collide(player, Play.Find("_ground"), 9);
        Play.Send("_liner", "jumpButton");
        Assert.Equal(30, parts.particleCount);
        Assert.Empty(Play.All("_contact(Clone)"));
        // A value of 9 made no contact effect and 12 makes one with a white start colour, so a
        // hard hit lies between them.
        Engine.Collide(player, Play.Find("_ground"), 12);
        Assert.Equal(Color.white, Assert.Single(Play.All("_contact(Clone)")).GetComponent<ParticleSystem>().startColor);
    }

    [Fact]
    public void TutorialLeadsFromDrawingToPlay()
    {
        Play.Fresh();
        Play.Load(2);
        Assert.Equal("Draw into the level!", Play.Text("_tutText"));
        // Pressing clears the first hint and hides the hand. Releasing asks for Play, and
        // playLevel gives the last hint.
        Engine.Mouse(new Vector3(0, 0, 0));
        Engine.MouseButton(true);
        Play.Frames(1);
        Assert.Equal("", Play.Text("_tutText"));
        Assert.False(Play.Get<SpriteRenderer>("_tut_hand").enabled);
        Engine.Mouse(new Vector3(2, 0, 0));
        Play.Frames(1);
        Engine.MouseButton(false);
        Play.Frames(1);
        Assert.Equal("Press Play!", Play.Text("_tutText"));
        Play.Send("_liner", "playLevel");
        Assert.Equal("Now get the triangle!", Play.Text("_tutText"));
        Play.Frames(10);
        Assert.NotEqual(Color.white, Play.Get<Image>("_moveLeft").color);
        Assert.Equal(Color.white, Play.Get<Image>("_repeat").color);
    }

    [Fact]
    public void CoinGivesTwoShapesAndTheRedrawButtonButRedOnlyRemovesIt()
    {
        Play.Fresh();
        Play.Load(2);
        // The player taking the coin raises the cap from 5 to 7, enables redraw and removes the
        // coin.
        Engine.Collide(Play.Find("Player"), Play.Find("_gold"), 1);
        Assert.Equal("0/7", Play.Text("_objects"));
        Button regain = Play.Get<Buttons>("_liner").redrawGO.GetComponent<Button>();
        Assert.True(regain.interactable);
        // The button's colour is sampled over 50 frames and need leave white only once, so no
        // exact frame is assumed.
        Assert.Contains(Enumerable.Range(0, 50).Select(_ => { Play.Frames(1); return regain.GetComponent<Image>().color; }).ToList(), c => c != Color.white);
        Assert.Null(Play.Find("_gold"));

        Play.Load(2);
        // When _red takes the coin, the cap stays 5 and redraw stays off, yet the coin is gone
        // within 50 frames.
        Engine.Collide(Play.Find("_red"), Play.Find("_gold"), 1);
        Assert.Equal("0/5", Play.Text("_objects"));
        Assert.False(Play.Get<Buttons>("_liner").redrawGO.GetComponent<Button>().interactable);
        Play.Frames(50);
        Assert.Null(Play.Find("_gold"));
    }

    [Fact]
    public void DeathEndsTheRunOnce()
    {
        Play.Fresh();
        Play.Load(2);
        Play.Send("_liner", "playLevel");
        // The _danger trigger ends the run: one "lost" line, a black player with movement off, and
        // a jump that no longer lifts.
        Assert.Contains("lost", Play.Output(() => Engine.Trigger(Play.Find("_danger"), Play.Find("Player"))));
        Assert.Equal(Color.black, Play.Get<SpriteRenderer>("Player").color);
        Assert.False(Play.Get<Movement>("Player").enabled);
        Play.Send("_liner", "jumpButton");
        Assert.Equal(0, Play.Get<Rigidbody2D>("Player").velocity.y);
        // A second deadly contact writes no new line. Reaching the goal afterwards leaves build
        // index 2 loaded.
        Assert.DoesNotContain("lost", Play.Output(() => Engine.Collide(Play.Find("Player"), Play.Find("_touchDeath"), 1)));
        Engine.Collide(Play.Find("Player"), Play.Find("_goal"), 1);
        Play.Frames(1);
        Assert.Equal(2, Application.loadedLevel);

        Play.Load(2);
        // Touching _touchDeath before playLevel still sets lost.
        Engine.Collide(Play.Find("Player"), Play.Find("_touchDeath"), 1);
        Assert.True(Play.Get<levelData>("_level").lost);
    }

    [Fact]
    public void FirstWinSavesResultsRatingsAndPointsAndShowsTheWonScreen()
    {
        Play.Fresh();
        // Wins build index 5 with one shape, saved in slot 3, and ends on build index 52.
        Play.Win(5, 1);
        Assert.Equal(52, Application.loadedLevel);
        Assert.Equal("3", Play.Saved(3, "won"));
        Assert.Equal("1", Play.Saved(3, "objects"));
        Assert.NotEqual("0", Play.Saved(3, "time"));
        Assert.Equal(new[] { "3", "6", "9" }, new[] { Play.Saved(3, "rate1"), Play.Saved(3, "rate2"), Play.Saved(3, "rate3") });
        Assert.Equal("3", Play.TriPoints);
        Assert.True(File.Exists(Application.persistentDataPath + "/Container/snaps/snap_of_level_index_3.png"));
    }

    [Fact]
    public void LaterWinsSaveOnlyRecordsAndEachRatingCountsOnce()
    {
        Play.Fresh();
        // A five-shape win gives 2 points. The hand-played run below draws one shape, yet the
        // saved count stays 5 and the points stay 2.
        Play.Win(5, 5);
        Assert.Equal("999", Play.Saved(3, "rate2"));
        Assert.Equal("2", Play.TriPoints);
        Play.Load(5);
        Play.Stroke(0, 0, 2, 0, 4, 0);
        Play.Frames(100);
        Play.Send("_liner", "playLevel");
        Engine.Collide(Play.Find("Player"), Play.Find("_goal"), 1);
        Play.Frames(1);
        Assert.Equal("5", Play.Saved(3, "objects"));
        Assert.Equal("2", Play.TriPoints);
        // A one-shape win lowers the record to 1 and earns the missing rating, so the points rise
        // to 3.
        Play.Win(5, 1);
        Assert.Equal("1", Play.Saved(3, "objects"));
        Assert.Equal("6", Play.Saved(3, "rate2"));
        Assert.Equal("3", Play.TriPoints);
        // A win with no shapes lowers the record to 0 but adds no point, since each rating counts
        // once.
        Play.Win(5);
        Assert.Equal("0", Play.Saved(3, "objects"));
        Assert.Equal("3", Play.TriPoints);
    }

    [Fact]
    public void WonScreenShowsTheEarnedStarsAndTheSelectionShowsTheWin()
    {
        Play.Fresh();
        Play.Load(5);
        Play.Stroke(0, 0, 2, 0, 4, 0);
        // 1550 frames after the first stroke is the span that emptied the time bar in the first
        // test. The won screen then shows one gray star and two blue ones.
        Play.Frames(1550);
        Play.Send("_liner", "playLevel");
        Engine.Collide(Play.Find("Player"), Play.Find("_goal"), 1);
        Play.Frames(1);
        // Build index 5 is saved as slot 3 and shown as Level 4.
        Assert.Equal("Congratulations,\n Level 4 won!", Play.Text("_wonText"));
        Transform stars = Play.Find("_stars").transform;
        Assert.Equal(new[] { Scenes.gray, Blue, Blue }, Enumerable.Range(0, 3).Select(n => stars.GetChild(n).GetComponent<Image>().color));
        Play.Send("_won", "exitToLevelselection");
        Play.Frames(1);
        Transform level = Play.Find("_levels").transform.GetChild(3);
        Assert.True(level.Find("_checker").GetComponent<Image>().enabled);
        Assert.Equal(new[] { Scenes.gray, Blue, Blue }, Enumerable.Range(0, 3).Select(n => level.GetChild(2).GetChild(n).GetComponent<Image>().color));
        Assert.Equal("2", Play.Text("_count"));
    }

    [Fact]
    public void KeyTAddsATriPointAndSavesIt()
    {
        Play.Fresh();
        Play.Load(2);
        // Each T press adds one TriPoint and saves it at once.
        Engine.Key(KeyCode.T);
        Play.Frames(1);
        Assert.Equal("1", Play.TriPoints);
        Engine.Key(KeyCode.T);
        Play.Frames(1);
        Assert.Equal("2", Play.TriPoints);
    }

    [Fact]
    public void SnapAllWritesAFreshSaveThenSnapsEachLevelAndGoesOn()
    {
        Play.Fresh();
        Play.Load(0);
        Play.Send("_menu", "markDisclaimerAsAccepted");
        Scenes.snapAll = true;
        Play.Load(0);
        Assert.Equal("1", Play.Saved("//disclaimer"));
        string preview = Application.dataPath + "/Resources/levelscreens/screen_index_0.png";
        // Backdating the preview lets the test see the level rewrite it within 25 frames. Another
        // 25 frames move on to build index 3.
        File.SetLastWriteTimeUtc(preview, new DateTime(2000, 1, 1));
        Play.Load(2);
        Play.Frames(25);
        Assert.True(File.GetLastWriteTimeUtc(preview).Year > 2000);
        Assert.Equal(2, Application.loadedLevel);
        Play.Frames(25);
        Assert.Equal(3, Application.loadedLevel);
    }
}
