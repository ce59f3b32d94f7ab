// Builds each scene's objects as the engine's scene files would hold them: names, components and
// the serialized fields that the scripts read. Plain colours stand for the art; sprites are blank.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>MenuManager's two inspector switches, set by the options --all-levels and --snap-all.</summary>
    public static bool allLevels, snapAll;

    public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f), blue = new Color(0.2f, 0.5f, 1f);

    public static void Build(int index)
    {
        if (index == 0) Menu();
        else if (index == 1) LevelSelection();
        else if (index <= 51) Level(index);
        else WonScreen();
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();

    static GameObject Labelled(string name, string text, Transform parent = null)
    {
        GameObject g = Make(name, parent);
        Add<Text>(g).text = text;
        return g;
    }

    static Image Picture(string name, Transform parent, Color color)
    {
        Image image = Add<Image>(Make(name, parent));
        image.color = color;
        return image;
    }

    static void MainCamera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Add<AudioListener>(camera);
        Add<ControllingCameraAspectScript>(camera);
    }

    static GameObject Shape()
    {
        GameObject shape = Engine.Prefab("_shape");
        Add<Rigidbody2D>(shape).isKinematic = true;
        Add<SkinnedMeshRenderer>(shape);
        return shape;
    }

    static PhysicsMaterial2D[] Materials() => new[]
    {
        new PhysicsMaterial2D { name = "still" }, new PhysicsMaterial2D { name = "bouncy" }, new PhysicsMaterial2D { name = "heavy" }
    };

    static GameObject Particles(string name)
    {
        GameObject particles = Engine.Prefab(name);
        Add<ParticleSystem>(particles).startLifetime = 1;
        return particles;
    }

    static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = "tri" + i };
        return sprites;
    }

    static Button Clickable(string name, bool interactable, Transform parent = null)
    {
        Button button = Add<Button>(Make(name, parent));
        button.interactable = interactable;
        return button;
    }

    public static void Menu()
    {
        GameObject menu = Make("_menu");
        Add<checkXML>(menu);
        MenuManager manager = Add<MenuManager>(menu);
        Disclaimer disclaimer = Add<Disclaimer>(menu);
        MenuLiner liner = Add<MenuLiner>(menu);
        liner.parent = Shape();
        liner.physicmaterial = Materials();
        MainCamera();

        manager.versionGO = Labelled("_version", "");
        manager.audioButtonGO = Make("_audioButton");
        Labelled("_audioOff", "off", manager.audioButtonGO.transform);
        Labelled("_audioOn", "on", manager.audioButtonGO.transform);
        manager.disclaimerGO = disclaimer.disclaimerGO = Labelled("_disclaimer", "Disclaimer: accept to play.");
        disclaimer.startButtonGO = Clickable("_startButton", false).gameObject;
        disclaimer.optionsButtonGO = Clickable("_optionsButton", false).gameObject;
        disclaimer.exitButtonGO = Clickable("_exitButtonGO", false).gameObject;
        manager.allLevels = allLevels;
        manager.snapping = snapAll;
    }

    public static void LevelSelection()
    {
        GameObject holder = Make("_levelManager");
        Add<checkXML>(holder);
        levelManager manager = Add<levelManager>(holder);
        MainCamera();

        manager.levelsOBJ = Make("_levels");
        for (int x = 0; x < 50; x++)
        {
            GameObject level = Clickable("_levelButton" + x, false, manager.levelsOBJ.transform).gameObject;
            Add<Segmenter>(level).Tripoints = x;
            Labelled("_label", "" + (x + 1), level.transform);
            Picture("_checker", level.transform, Color.green).enabled = false;
            Transform stars = Make("_stars", level.transform).transform;
            for (int n = 0; n < 3; n++) Picture("_star" + n, stars, gray);
        }
        manager.infoOBJ = Labelled("_info", "");
        manager.snapOBJ = Make("_snap");
        Add<Image>(manager.snapOBJ);
        Add<RectTransform>(manager.snapOBJ);
        manager.triPointsOBJ = Make("_triPoints");
        Labelled("_count", "", Make("_counter", manager.triPointsOBJ.transform).transform);
        manager.messageOBJ = Make("_message");
        Labelled("_messageText", "All levels done!", manager.messageOBJ.transform);
        Clickable("_cool", true, manager.messageOBJ.transform);
        Clickable("_rate", true, manager.messageOBJ.transform).gameObject.SetActive(false);
        Clickable("_noRate", true, manager.messageOBJ.transform).gameObject.SetActive(false);
        manager.SchlossPrefab = Engine.Prefab("_lock");
        Add<Image>(manager.SchlossPrefab);
        manager.onBlue = blue;
    }

    /// <summary>One layout for every level; levelIndex is serialized as build index - 2.</summary>
    public static void Level(int buildIndex)
    {
        GameObject holder = Make("_level");
        Add<checkXML>(holder);
        Add<levelData>(holder).levelIndex = buildIndex - 2;
        MainCamera();

        Transform time = Labelled("_time", "").transform;
        Picture("_timeIcon", time, Color.white);
        Picture("_timeBar", time, Color.white);
        Labelled("_triesText", "", Picture("_tries", null, Color.white).transform);
        Image tank = Picture("_tank", null, Color.white);
        Labelled("_objects", "");
        Picture("_objectsImage", null, Color.white);

        Transform draw = Make("_buttonsDraw").transform;
        Clickable("_play", true, draw);
        Add<Slider>(Make("_slider", draw)).value = 0.2f;
        Color[] colors = { Color.cyan, Color.green, blue };
        GameObject[] mats = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            mats[i] = Clickable("_mat" + (i + 1), true, draw).gameObject;
            Picture("_color", mats[i].transform, colors[i]);
        }

        GameObject play = Make("_buttonsPlay");
        Button regain = Clickable("_regainDraw", false, play.transform);
        Add<Image>(regain.gameObject);
        foreach (string name in new[] { "_moveLeft", "_repeat", "_moveRight", "_jump" }) Picture(name, play.transform, Color.white);

        GameObject tutText = Labelled("_tutText", "");
        GameObject hand = Make("_tut_hand");
        Add<SpriteRenderer>(hand);

        GameObject linerObject = Make("_liner");
        Liner liner = Add<Liner>(linerObject);
        liner.parent = Shape();
        liner.physicmaterial = Materials();
        liner.pointScale = 0.2f;
        liner.tankOBJ = tank.gameObject;
        liner.mat1OBJ = mats[0];
        liner.mat2OBJ = mats[1];
        liner.mat3OBJ = mats[2];
        Buttons buttons = Add<Buttons>(linerObject);
        buttons.ButtonsDraw = draw.gameObject;
        buttons.ButtonsPlay = play;
        Tutorial tutorial = Add<Tutorial>(linerObject);
        tutorial.tutText = tutText;
        tutorial.tutHandWipe = hand;
        tutorial.playButtons = play;
        tutorial.datBlue = blue;

        GameObject player = Make("Player", null, -18, -7);
        player.tag = "Player";
        Add<Rigidbody2D>(player);
        Add<SpriteRenderer>(player);
        Add<CircleCollider2D>(player);
        Add<Movement>(player).contactPrefab = Particles("_contact");
        Add<ParticleSystem>(Make("_partsCube", player.transform, -18, -7));

        GameObject ground = Make("_ground", null, 0, -9);
        ground.layer = 8;
        Add<PolygonCollider2D>(ground).points = new[] { new Vector2(-22, 0), new Vector2(22, 0), new Vector2(22, 1), new Vector2(-22, 1) };
        Add<SpriteRenderer>(ground);
        GameObject goal = Make("_goal", null, 18, -7);
        Add<PlayerCollision>(goal);
        Add<CircleCollider2D>(goal);

        Mechanics();
    }

    /// <summary>One object for each level script, each away from the middle of the drawing area.</summary>
    static void Mechanics()
    {
        Add<CircleCollider2D>(Make("_danger", null, -18, 12)).gameObject.AddComponent<Dangerzone>();
        Add<CircleCollider2D>(Make("_touchDeath", null, -14, 12)).gameObject.AddComponent<TouchDeath>();
        GameObject gold = Make("_gold", null, -10, 12);
        Add<SpriteRenderer>(gold).color = Color.yellow;
        Add<CircleCollider2D>(gold);
        Add<Rigidbody2D>(gold);
        Add<Gold>(gold).particles = Particles("_goldParticles");
        GameObject red = Make("_red", null, -6, 12);
        red.tag = "Red";
        Add<CircleCollider2D>(red);

        GameObject wheel = Make("_wheel", null, 10, 12);
        HingeJoint2D wheelHinge = Add<HingeJoint2D>(wheel);
        Add<Rigidbody2D>(wheel);

        GameObject trigger = Make("_buttonTrigger", null, 6, 12);
        Add<CircleCollider2D>(trigger);
        ButtonTrigger buttonTrigger = Add<ButtonTrigger>(trigger);
        Add<Animator>(buttonTrigger.myTarget = Make("_door", null, 6, 14));
        Add<Animator>(buttonTrigger.secTarget = Make("_door2", null, 8, 14));
        GameObject rope = buttonTrigger.jointBreak = Make("_rope", null, 2, 14);
        Add<Joint2D>(rope);
        Add<Rigidbody2D>(rope);
        Add<SpriteRenderer>(rope).color = Color.red;
        Add<JointBreaker>(rope).instancedGO = Particles("_ropeParticles");
        buttonTrigger.hingeMotor = wheel;
        GameObject box = Make("_box", null, 4, 12);
        box.tag = "Button";
        Add<CircleCollider2D>(box);
        Add<Rigidbody2D>(box);

        GameObject chip = Make("_chip", null, 12, 14);
        Chip chipScript = Add<Chip>(chip);
        chipScript.wheelHinge = wheelHinge;
        chipScript.theEngine = Make("_engine", null, 14, 14);
        chipScript.minimumVelocity = 1;
        Add<SpriteRenderer>(Make("_light", chip.transform, 12, 14)).color = Color.green;

        GameObject platform = Make("_platform", null, 30, 5);
        Add<Rigidbody2D>(platform);
        Add<FlugplatteWippen>(platform).wantedHeight = 6;

        GameObject field = Make("_gravity", null, 30, 0);
        Add<CircleCollider2D>(field).radius = 2;
        field.transform.localScale = new Vector3(4, 3, 1);
        Make("_pull", field.transform, 32, 0);
        Add<ParticleSystem>(Make("_fieldParticles", field.transform, 30, 0));
        Add<newGravity>(field);

        GameObject copy = Make("_copyWheel", null, 30, -4);
        Add<Rigidbody2D>(copy);
        Add<copyRoationWheel>(copy).vorbild = wheel;
        Add<rotateSelf>(Make("_rotor", null, 34, -4)).angler = 2;
        randomSpaceMe10 random = Add<randomSpaceMe10>(Make("_random", null, 30, 10));
        random.min = new Vector2(28, 8);
        random.max = new Vector2(36, 12);

        GameObject stars = Make("_starShuffle", null, 34, 10);
        for (int n = 0; n < 3; n++) Add<Image>(Make("_tri" + n, stars.transform));
        Add<starShuffle>(stars).triSprites = Sprites(6);

        PoolShuffle pool = Add<PoolShuffle>(Make("_pool", null, 40, 0));
        for (int i = 0; i < 10; i++) pool.pool[i] = Make("_pool" + i, pool.transform, 40, i);

        GameObject quad = Make("_noDraw", null, 40, 12);
        quad.transform.localScale = new Vector3(4, 2, 1);
        Add<SpriteRenderer>(quad);
        Add<NoDrawQuad>(quad);
    }

    public static void WonScreen()
    {
        GameObject holder = Make("_won");
        Add<checkXML>(holder);
        wonManager manager = Add<wonManager>(holder);
        MainCamera();
        manager.wontext = Labelled("_wonText", "");
        manager.starsParent = Make("_stars");
        for (int n = 0; n < 3; n++) Add<Image>(Make("_star" + n, manager.starsParent.transform));
        manager.triSprites = Sprites(6);
        manager.onGray = gray;
        manager.onBlue = blue;
    }
}
