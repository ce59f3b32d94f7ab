/*
 * Drives level scenes through the Play helpers and Engine hooks and asserts the gameplay pieces
 * they hold: a button trigger with doors, a wheel motor and a rope, a chip that watches the wheel
 * speed, a platform, a gravity field and wheels, randomly placed objects, a letterboxed camera,
 * and shapes drawn from mouse strokes in the menu scene. Each test starts with Play.Fresh so
 * static flags and the project folder begin anew, then loads a scene. Most checks follow
 * Play.Frames, because the effect only shows once a frame has run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MechanicsTests
{
    [Fact]
    public void ButtonTriggerMovesTargetsRunsTheMotorAndBreaksTheJoint()
    {
        Play.Fresh();
        Play.Load(2);
        GameObject trigger = Play.Find("_buttonTrigger"), box = Play.Find("_box");
        // The trigger object comes first and the entering body second. The doors and the wheel
        // motor switch within this call, but the rope only breaks on the next frame, which is why
        // Frames(1) comes before its check.
        Engine.Trigger(trigger, box);
        Assert.True(Play.Get<Animator>("_door").GetBool("down"));
        Assert.True(Play.Get<Animator>("_door2").GetBool("down"));
        Assert.True(Play.Get<HingeJoint2D>("_wheel").useMotor);
        Play.Frames(1);
        Assert.Null(Play.Get<Joint2D>("_rope"));
        // Exactly one particle clone is expected where the rope was, coloured red.
        GameObject particles = Assert.Single(Play.All("_ropeParticles(Clone)"));
        Assert.Equal(Play.Find("_rope").transform.position, particles.transform.position);
        Assert.Equal(Color.red, particles.GetComponent<ParticleSystem>().startColor);
        Engine.Untrigger(trigger, box);
        Assert.False(Play.Get<Animator>("_door").GetBool("down"));
        Assert.False(Play.Get<Animator>("_door2").GetBool("down"));
        Assert.False(Play.Get<HingeJoint2D>("_wheel").useMotor);
        // Sixty frames later the clone is expected to be gone.
        Play.Frames(60);
        Assert.Empty(Play.All("_ropeParticles(Clone)"));

        // Reloading resets the scene. The button's target is then swapped for the ground and given
        // an Animation, to check that such a target gets played.
        Play.Load(2);
        ButtonTrigger button = Play.Get<ButtonTrigger>("_buttonTrigger");
        button.myTarget = Play.Find("_ground");
        Animation animation = button.myTarget.AddComponent<Animation>();
        // Here the danger object is passed as the trigger and the button as the entering body, and
        // the animation is expected to stay idle. Only the box entering the button starts it, and
        // the rope still breaks a frame later.
        Engine.Trigger(Play.Find("_danger"), Play.Find("_buttonTrigger"));
        Assert.False(animation.isPlaying);
        Engine.Trigger(Play.Find("_buttonTrigger"), Play.Find("_box"));
        Assert.True(animation.isPlaying);
        Play.Frames(1);
        Assert.Null(Play.Get<Joint2D>("_rope"));
    }

    [Fact]
    public void ChipFollowsTheWheelSpeedRoundedUpToTenths()
    {
        Play.Fresh();
        Play.Load(2);
        HingeJoint2D wheel = Play.Get<HingeJoint2D>("_wheel");
        Assert.Null(Play.Find("_engine"));
        Assert.Equal(Color.red, Play.Get<SpriteRenderer>("_light").color);
        // A negative speed of the same size leaves the engine absent, so the sign matters and not
        // only the size.
        wheel.jointSpeed = -0.95f;
        Play.Frames(1);
        Assert.Null(Play.Find("_engine"));
        // 0.95 rounded up to tenths is 1.0. It is expected to bring the engine in and turn the
        // light from red to green, while 0.5 removes the engine again on the next frame.
        wheel.jointSpeed = 0.95f;
        Play.Frames(1);
        Assert.NotNull(Play.Find("_engine"));
        Assert.Equal(Color.green, Play.Get<SpriteRenderer>("_light").color);
        wheel.jointSpeed = 0.5f;
        Play.Frames(1);
        Assert.Null(Play.Find("_engine"));
    }

    [Fact]
    public void PlatformGravityFieldAndWheelsMoveTheirBodies()
    {
        Play.Fresh();
        // LoadScene skips Play.Load's extra frame, so the Frames(1) below is the first frame and
        // already gives the platform an upward velocity of 2.
        Engine.LoadScene(2);
        Rigidbody2D platform = Play.Get<Rigidbody2D>("_platform");
        Play.Frames(1);
        Assert.Equal(2, platform.velocity.y, 3);
        // Sending pauseGame leaves that velocity unchanged, and the message is sent once more
        // before the reload.
        Play.Send("_liner", "pauseGame");
        Play.Frames(1);
        Assert.Equal(2, platform.velocity.y, 3);
        Play.Send("_liner", "pauseGame");

        Engine.LoadScene(2);
        // With both stable flags set, the platform is held: it has no vertical velocity, and its
        // constraints freeze rotation and x position.
        Play.Get<FlugplatteWippen>("_platform").yStable = Play.Get<FlugplatteWippen>("_platform").xStable = true;
        Play.Frames(1);
        Assert.Equal(0, Play.Get<Rigidbody2D>("_platform").velocity.y);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX, Play.Get<Rigidbody2D>("_platform").constraints);

        GameObject field = Play.Find("_gravity"), player = Play.Find("Player");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Assert.Equal(3, field.transform.GetChild(1).GetComponent<ParticleSystem>().startLifetime);
        // Entering the field zeroes the player's gravity scale and points the Movement gravity
        // vector along x. One frame then gives an x velocity of 9.81 × 0.02 ≈ 0.196.
        Engine.Trigger(field, player);
        Assert.Equal(0, body.gravityScale);
        Assert.Equal(-1, player.GetComponent<Movement>().gravityVector.x);
        Play.Frames(1);
        Assert.Equal(9.81f * 0.02f, body.velocity.x, 3);
        // Leaving the field restores a gravity scale of 1 and a vector whose y is 1.
        Engine.Untrigger(field, player);
        Assert.Equal(1, body.gravityScale);
        Assert.Equal(1, player.GetComponent<Movement>().gravityVector.y);

        // A joint angle of 30 on the wheel is mirrored on _copyWheel as −30, and the rotor is
        // expected to advance 2 degrees in that frame.
        Play.Get<HingeJoint2D>("_wheel").jointAngle = 30;
        float turned = Play.Find("_rotor").transform.rotation.zAngle;
        Play.Frames(1);
        Assert.Equal(-30, Play.Get<Rigidbody2D>("_copyWheel").rotation);
        Assert.Equal(turned + 2, Play.Find("_rotor").transform.rotation.zAngle, 3);
    }

    [Fact]
    public void ShufflersPlaceAndPickWithinTheirRanges()
    {
        Play.Fresh();
        Play.Load(2);
        // The random placement is checked only by ranges: x in 28–36, y in 8–12, z fixed at 0, and
        // a rotation of a whole number of degrees.
        Vector3 at = Play.Find("_random").transform.position;
        Assert.InRange(at.x, 28, 36);
        Assert.InRange(at.y, 8, 12);
        Assert.Equal(0, at.z);
        float turn = Play.Find("_random").transform.rotation.zAngle;
        Assert.Equal(Math.Round(turn), turn, 2);
        // Every star child shows a sprite whose name starts with tri, and exactly one of the ten
        // candidates _pool0 to _pool9 is present.
        Assert.All(Play.Find("_starShuffle").transform.Cast<Transform>(), star => Assert.StartsWith("tri", star.GetComponent<Image>().sprite.name));
        Assert.Single(Enumerable.Range(0, 10), i => Play.Find("_pool" + i) != null);
        Assert.Equal(new Vector2(4, 2), Play.Get<SpriteRenderer>("_noDraw").material.mainTextureScale);
        Assert.Equal(0.5f, Play.Find("_noDraw").transform.position.z);
    }

    [Fact]
    public void CameraKeepsSixteenToNineWithBars()
    {
        Play.Fresh();
        // Screen.width is static, so finally puts it back to 1920 even when an assertion fails,
        // and later tests keep that width.
        try
        {
            Screen.width = 1440;
            Play.Load(2);
            // At 1440 wide the view is letterboxed: a height of 0.75 leaves bars of (1 − 0.75) / 2
            // = 0.125 above and below. At 2560 the same 0.75 and 0.125 appear on the width and x
            // instead.
            Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), Camera.main.rect);
            Screen.width = 2560;
            Play.Load(2);
            Assert.Equal(0.75f, Camera.main.rect.width, 3);
            Assert.Equal(0.125f, Camera.main.rect.x, 3);
            Assert.Equal(1, Camera.main.rect.height);
        }
        finally { Screen.width = 1920; }
    }

    [Fact]
    public void MenuStrokesBecomeShapesUpToTen()
    {
        Play.Fresh();
        Play.Load(0);
        // A first two-point stroke, 0.4 long, is followed by ten three-point strokes on rows y =
        // −6 to 12, two apart. Eleven strokes yield only ten shapes.
        Play.Stroke(-20, -8, -19.6f, -8);
        for (int k = 1; k < 11; k++) Play.Stroke(-20, 2 * k - 8, -18, 2 * k - 8, -16, 2 * k - 8);
        GameObject[] shapes = Play.All("_shape(Clone)");
        Assert.Equal(10, shapes.Length);
        // The two-point stroke gives 4 collider points and the three-point strokes 6, which is two
        // per stroke point. Every shape is non-kinematic and on layer 8.
        Assert.Equal(4, shapes[0].GetComponent<PolygonCollider2D>().points.Length);
        Assert.All(shapes.Skip(1), shape => Assert.Equal(6, shape.GetComponent<PolygonCollider2D>().points.Length));
        Assert.All(shapes, shape => Assert.False(shape.GetComponent<Rigidbody2D>().isKinematic));
        Assert.All(shapes, shape => Assert.Equal(8, shape.layer));
    }
}
