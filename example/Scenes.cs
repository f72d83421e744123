/*
 * Builds each game scene in code and drives the host for the example. Start registers the build
 * functions with Host.Scenes in build order and opens one scene. Each build function creates
 * objects with Make, which records them by name for Find. It attaches scripts with Add, which
 * fills their serialized fields by reflection. Touch and Wait supply by hand the physics contacts
 * and the passing time that a running engine would provide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes in build order, built in code as the scene files would hold them, and the
/// host's contacts and waits. Sprites and clips are blank named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Length of one frame, in seconds.
    /// </summary>
    public const float Step = 0.02f;

    /// <summary>
    /// Holds one entry per name, and a later Make with the same name replaces it. The map is never
    /// cleared, so after a scene load a name from the earlier scene still returns its object, which
    /// then compares equal to null.
    /// </summary>
    private static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    /// <summary>
    /// Lists the scenes and opens the first one anew.
    /// </summary>
    public static void Start(string sceneName = "MainMenu")
    {
        // Clearing first keeps a repeated Start from listing scenes twice. The list order is the
        // build index that Host.Start and scene loads use.
        Host.Scenes.Clear();
        Host.Scenes.Add(("MainMenu", BuildMainMenu));
        Host.Scenes.Add(("Settings", BuildSettings));
        Host.Scenes.Add(("BoxesMenu", BuildBoxesMenu));
        Host.Scenes.Add(("LevelsMenu", () => Add<LevelsMenu>(Make("LevelsMenu"))));
        Host.Scenes.Add(("Level 1", () => BuildLevel(1)));
        Host.Scenes.Add(("Level 2", () => BuildLevel(2)));
        // Host.Start builds the scene and awakens its scripts. The one frame after it runs their
        // Start methods.
        Host.Start(sceneName);
        Host.Frame(Step);
    }

    /// <summary>
    /// The object last made under this name.
    /// </summary>
    public static GameObject Find(string name)
    {
        // A name never passed to Make throws KeyNotFoundException.
        return made[name];
    }

    /// <summary>
    /// A physics contact: each side is told of the other's collider, while both still exist.
    /// </summary>
    public static void Touch(GameObject first, GameObject second)
    {
        // The first side's handler runs first and may destroy either object. For example,
        // collecting a star may remove it.
        first.SendMessage("OnTriggerEnter2D", second.GetComponent<Collider2D>());
        // Object's == treats a destroyed object as null, so the second message is skipped once
        // either side is gone.
        if (first != null && second != null)
        {
            second.SendMessage("OnTriggerEnter2D", first.GetComponent<Collider2D>());
        }
    }

    /// <summary>
    /// Runs frames for about the given number of seconds.
    /// </summary>
    public static void Wait(float seconds)
    {
        // Subtracting half a step absorbs float drift in the running total. Wait(2 * Step) checks
        // time < 0.03 and runs frames at 0 and 0.02, so exactly 2 frames. Wait(1) runs 50 frames.
        // Any wait of half a step or less runs none.
        for (float time = 0; time < seconds - Step / 2; time += Step)
        {
            Host.Frame(Step);
        }
    }

    private static GameObject Make(string name, string tag = "Untagged", Transform parent = null,
        bool active = true)
    {
        // The GameObject constructor registers the object in the open scene at once. While a scene
        // is being built, its scripts' Awake is queued until the build ends.
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        // An object made inactive here is skipped when the queued Awake calls run, and it is
        // awakened later when SetActive(true) is called on it.
        gameObject.SetActive(active);
        made[name] = gameObject;
        return gameObject;
    }

    /// <summary>
    /// Fields are set right after AddComponent, while Awake is still queued by the scene build, so
    /// Awake sees these values. Add is only used inside build functions. A field name that neither
    /// the type nor a base declares makes Host.Set throw.
    /// </summary>
    private static T Add<T>(GameObject gameObject, params (string field, object value)[] fields)
        where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            Host.Set(component, field, value);
        }
        return component;
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static List<AudioClip> Clips(params string[] names)
    {
        // Each name becomes its own blank clip, in the order given.
        return new List<string>(names).ConvertAll(Clip);
    }

    private static Sprite Icon(string name)
    {
        return new Sprite { name = name };
    }

    private static void BuildMainMenu()
    {
        Add<MainMenu>(Make("MainMenu"));
        GameObject music = Make("BackgroundMusicManager");
        music.AddComponent<AudioSource>();
        Add<BackgroundMusicManager>(music, ("_menuMusic", Clip("MenuMusic")), ("_gameMusic", Clip("GameMusic")));
        GameObject sounds = Make("SoundEffectManager");
        sounds.AddComponent<AudioSource>();
        Add<SoundEffectManager>(sounds, ("_tapSound", Clip("Tap")));
        // The level count is 2, matching the two level scenes listed in Start.
        Add<PlayerData>(Make("PlayerData"), ("countLevels", 2));
        Add<SceneData>(Make("SceneData"));
    }

    private static void BuildSettings()
    {
        var fields = new List<(string, object)>();
        // The buttons get no parent, so they are root objects of the scene.
        fields.AddRange(Toggle("music", null));
        fields.AddRange(Toggle("sound", null));
        Add<SettingsMenu>(Make("SettingsMenu"), fields.ToArray());
    }

    private static void BuildBoxesMenu()
    {
        Add<BoxesMenu>(Make("BoxesMenu"));
        Add<BoxButton>(Make("Box"));
    }

    /// <summary>
    /// An image button with its plain and highlighted icons, as {kind}Button, {kind}Icon and
    /// {kind}IconHL fields.
    /// </summary>
    private static (string, object)[] Button(string kind, Transform parent)
    {
        // For example, "restart" makes restartButton with the icons named restart and restartHL.
        GameObject button = Make(kind + "Button", parent: parent);
        button.AddComponent<Image>();
        return new (string, object)[]
        {
            (kind + "Button", button), (kind + "Icon", Icon(kind)), (kind + "IconHL", Icon(kind + "HL"))
        };
    }

    /// <summary>
    /// An on/off image button with its four icons.
    /// </summary>
    private static (string, object)[] Toggle(string kind, Transform parent)
    {
        // For example, "music" gives musicButton plus musicUnMuteIcon (musicOn),
        // musicUnMuteIconHL, musicMuteIcon (musicOff) and musicMuteIconHL: five pairs in all.
        GameObject button = Make(kind + "Button", parent: parent);
        button.AddComponent<Image>();
        return new (string, object)[]
        {
            (kind + "Button", button), (kind + "UnMuteIcon", Icon(kind + "On")),
            (kind + "UnMuteIconHL", Icon(kind + "OnHL")), (kind + "MuteIcon", Icon(kind + "Off")),
            (kind + "MuteIconHL", Icon(kind + "OffHL"))
        };
    }

    private static List<GameObject> Stars(string prefix, Transform parent)
    {
        var stars = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            // The stars start hidden and are named prefix plus 1 to 3, for example "HUD Star 2".
            stars.Add(Make(prefix + i, parent: parent, active: false));
        }
        return stars;
    }

    /// <summary>
    /// Both levels share the camera, curtains, interface, OmNom, candy, cutter, two rope hooks and
    /// three stars. The level number only chooses the extra objects.
    /// </summary>
    private static void BuildLevel(int number)
    {
        Make("Main Camera", "MainCamera").AddComponent<Camera>();
        GameObject curtains = Make("Curtains");
        curtains.AddComponent<Animator>();
        curtains.AddComponent<Curtains>();
        BuildInterface();
        Add<GameManager>(Make("GameManager"), ("fireworks", Make("Fireworks", active: false)));

        GameObject omNom = Make("OmNom", "OmNom");
        // OmNom sits five units below the candy's starting point at (0, 2).
        omNom.transform.position = new Vector3(0, -3);
        omNom.AddComponent<Animator>();
        omNom.AddComponent<CircleCollider2D>();
        Add<OmNom>(omNom, ("soundChewing", Clip("Chewing")), ("soundClose", Clip("Close")),
            ("soundOpen", Clip("Open")), ("soundUpset", Clip("Upset")));
        Add<Paperboard>(Make("Paperboard"), ("OmNom", omNom));

        GameObject candy = Make("Lolipop", "Lolipop");
        candy.transform.position = new Vector3(0, 2);
        candy.AddComponent<Rigidbody2D>();
        candy.AddComponent<SpriteRenderer>();
        candy.AddComponent<CircleCollider2D>();
        Add<Lolipop>(candy, ("soundStars", Clips("Star1", "Star2", "Star3")), ("soundBreak", Clip("Break")));

        GameObject cutter = Make("Cutter");
        cutter.AddComponent<CircleCollider2D>();
        cutter.AddComponent<Cutter>();

        for (int i = 1; i <= 2; i++)
        {
            GameObject hook = Make("Hook " + i);
            // Hook 1 is at (-3, 5) and Hook 2 at (3, 5), and both take the same ten-link rope
            // fields.
            hook.transform.position = new Vector3(i == 1 ? -3 : 3, 5);
            RopeParts(hook);
            Add<RopeHinge>(hook, RopeFields());
        }
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Make("Star " + i, "Star");
            star.AddComponent<CircleCollider2D>();
            // Star 1 is at (0, 0), Star 2 at (0, -1) and Star 3 at (0, -2), on the line between
            // the candy and OmNom.
            star.transform.position = new Vector3(0, 1 - i);
        }

        // Level 1 adds an obstacle moving between (-4, -1) and (4, -1) and a wall. Any other
        // number adds a bubble, an auto rope and a cushion.
        if (number == 1)
        {
            GameObject obstacle = Make("Obstacle", "Obstacle");
            obstacle.AddComponent<CircleCollider2D>();
            Add<Obstacle>(obstacle, ("start", new Vector2(-4, -1)), ("end", new Vector2(4, -1)), ("speed", 2f),
                ("isMoving", true));
            Make("Wall", "Wall").AddComponent<Collider2D>();
        }
        else
        {
            GameObject bubble = Make("Bubble");
            bubble.AddComponent<CircleCollider2D>();
            Add<Bubble>(bubble, ("massLolipopBubble", 0.5f), ("antigravityScale", -0.3f),
                ("slowdownIterations", 10), ("soundCollected", Clip("BubbleCollected")),
                ("soundBreak", Clip("BubbleBreak")));

            GameObject autoRope = Make("AutoRope");
            autoRope.transform.position = new Vector3(-4, 0);
            RopeParts(autoRope);
            // The auto rope reuses the hook rope fields. Host.Set searches base types too, so
            // these names only have to be declared by AutoRope or one of its bases.
            var fields = new List<(string, object)>(RopeFields())
            {
                ("radiusArea", 3f), ("dottedLineSprite", Make("DottedLine", parent: autoRope.transform)),
                ("soundGet", Clip("RopeGet"))
            };
            Add<AutoRope>(autoRope, fields.ToArray());

            GameObject cushion = Make("Cushion");
            cushion.AddComponent<Animator>();
            // The wind starts inactive under the cushion, so it is neither awakened nor updated
            // until activated.
            Make("Wind", parent: cushion.transform, active: false);
            Add<Cushion>(cushion, ("soundsPump", Clips("Pump1", "Pump2")));
        }
    }

    /// <summary>
    /// The HUD, the pause panel and the result menu, with the UIManager that drives them.
    /// </summary>
    private static void BuildInterface()
    {
        // Both panels start inactive. Their child buttons and the result stars are then inactive
        // in the hierarchy too, and the result stars are also inactive themselves.
        GameObject pausePanel = Make("PausePanel", active: false);
        GameObject resultMenu = Make("ResultMenu", active: false);
        var fields = new List<(string, object)>
        {
            ("StarsUI", Stars("HUD Star ", null)), ("pausePanel", pausePanel), ("resultMenu", resultMenu),
            ("resStarsUI", Stars("Result Star ", resultMenu.transform))
        };
        fields.AddRange(Toggle("music", null));
        fields.AddRange(Toggle("sound", null));
        fields.AddRange(Button("restart", null));
        fields.AddRange(Button("menu", null));
        fields.AddRange(Button("play", pausePanel.transform));
        fields.AddRange(Button("levels", pausePanel.transform));
        fields.AddRange(Button("resRestart", resultMenu.transform));
        fields.AddRange(Button("resLevels", resultMenu.transform));
        fields.AddRange(Button("nextLevel", resultMenu.transform));
        Add<UIManager>(Make("UIManager"), fields.ToArray());
    }

    private static void RopeParts(GameObject hook)
    {
        // A static body for the rope's anchor point.
        hook.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        hook.AddComponent<DistanceJoint2D>();
        hook.AddComponent<CircleCollider2D>();
    }

    /// <summary>
    /// A RopeHinge of ten links, so that links 8 and 9 can be cut.
    /// </summary>
    private static (string, object)[] RopeFields()
    {
        return new (string, object)[]
        {
            ("numberLinks", 10), ("linkPrefab_1", LinkPrefab("Link A")), ("linkPrefab_2", LinkPrefab("Link B")),
            ("delayGenerateLinks", 0.05f), ("angleBind", 180f), ("offsetAnchor", 0.2f),
            ("lengthDistanceJoint", 0.4f), ("stabilizeMassLink", 2f), ("soundsBreak", Clips("RopeBreak1", "RopeBreak2"))
        };
    }

    /// <summary>
    /// A link prefab: a tagged, hinged body with a sprite and a collider.
    /// </summary>
    public static GameObject LinkPrefab(string name)
    {
        // Host.Prefab takes the object out of the scene before the components are added.
        // AddComponent only awakens scripts on objects in the scene, so the prefab's own Link
        // never gets Awake. Only clones made by Instantiate are registered and awakened.
        GameObject link = Host.Prefab(new GameObject(name) { tag = "Link" });
        link.AddComponent<Rigidbody2D>();
        link.AddComponent<HingeJoint2D>();
        link.AddComponent<SpriteRenderer>();
        link.AddComponent<CircleCollider2D>().radius = 0.1f;
        link.AddComponent<Link>();
        return link;
    }
}
