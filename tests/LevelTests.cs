/*
 * Drives the two example levels through the shared GameTest start-up and checks, through asserted
 * state, timings and log-line counts, how level scripts behave: curtains, rope building and
 * cutting, stars, hazards, bubbles, the auto rope, the cushion, OmNom and the pause and result
 * menus. Each test enters a level with EnterLevel, then advances time with Scenes.Wait or single
 * Host.Frame steps and fires contacts with Scenes.Touch. The helpers look objects up by scene
 * name, so renaming an object in a level breaks the lookups. Sound is checked only through the
 * lines AudioSource writes to the log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    private static Animator Animator(string name)
    {
        return Scenes.Find(name).GetComponent<Animator>();
    }

    private static RopeHinge Rope(string hook)
    {
        return Scenes.Find(hook).GetComponent<RopeHinge>();
    }

    /// <summary>
    /// Reads the object's list named components through Host.Get, so every component of one type is
    /// returned in order; GetComponent would give only the first, and the tests need a second hinge
    /// joint.
    /// </summary>
    private static List<T> All<T>(GameObject gameObject)
    {
        return Host.Get<List<Component>>(gameObject, "components").OfType<T>().ToList();
    }

    /// <summary>
    /// The curtains' opening event, then time for the ropes to grow.
    /// </summary>
    private static Lolipop Unpack()
    {
        // The curtains' event turns the candy dynamic. The one-second wait lets a ten-link rope
        // finish growing, since that test sees ten links after 1.06 s.
        Find<Curtains>().UnpackingScene();
        Scenes.Wait(1);
        return Find<Lolipop>();
    }

    private static void Win()
    {
        // The 1.6 s covers the curtains closing and the result menu appearing, which happens
        // between 1.4 s and 1.6 s.
        Find<OmNom>().Winning();
        Scenes.Wait(1.6f);
    }

    [Fact]
    public void LevelStartUnpacksFromTheLevelsMenuAndOpensFromALevel()
    {
        EnterLevel(1);
        Rigidbody2D candy = Find<Lolipop>().GetComponent<Rigidbody2D>();
        // Entering from the levels menu plays the unpacking animation, stops the menu music
        // exactly once and holds the candy static until UnpackingScene.
        Assert.True(Animator("Curtains").GetBool("Unpacking"));
        Assert.Equal(1, Logged("BackgroundMusicManager: Stop MenuMusic"));
        Assert.Equal(RigidbodyType2D.Static, candy.bodyType);

        Find<Curtains>().UnpackingScene();
        Assert.Equal(1, Logged("BackgroundMusicManager: Play GameMusic"));
        Assert.Equal(RigidbodyType2D.Dynamic, candy.bodyType);

        // A restart from the result menu takes the other path: Open instead of Unpacking, and the
        // candy stays static until OpenNextLevel.
        Win();
        Find<UIManager>().ResultRestartButtonPointerUp();
        Frames();
        candy = Find<Lolipop>().GetComponent<Rigidbody2D>();
        Assert.True(Animator("Curtains").GetBool("Open"));
        Assert.False(Animator("Curtains").GetBool("Unpacking"));
        Assert.Equal(RigidbodyType2D.Static, candy.bodyType);
        Find<Curtains>().OpenNextLevel();
        Assert.Equal(RigidbodyType2D.Dynamic, candy.bodyType);
    }

    [Fact]
    public void RopeHingeGrowsLinksFromTheCandyToTheHook()
    {
        EnterLevel(1);
        RopeHinge rope = Rope("Hook 1");
        Rigidbody2D candy = Find<Lolipop>().GetComponent<Rigidbody2D>();
        Assert.Contains(rope, Find<Lolipop>().GetRopes());
        // The rope starts with one link and adds another within 0.06 s. After a further second it
        // holds ten, counted from the candy end.
        Assert.Equal(1, rope.transform.childCount);
        Scenes.Wait(0.06f);
        Assert.Equal(2, rope.transform.childCount);

        Scenes.Wait(1);
        Assert.Equal(10, rope.transform.childCount);
        Rigidbody2D previous = candy;
        // The names run A A A A B B B B A A, because i % 8 < 4 picks A for 0–3 and 8–9. Each hinge
        // connects to the previous body, starting at the candy. Only the first eight links are
        // marked UncutLink.
        for (int i = 0; i < 10; i++)
        {
            GameObject link = rope.transform.GetChild(i).gameObject;
            HingeJoint2D hinge = link.GetComponent<HingeJoint2D>();
            Assert.Equal(i % 8 < 4 ? "Link A" : "Link B", link.name);
            Assert.Same(previous, hinge.connectedBody);
            Assert.Equal(i < 8, link.GetComponent<Link>().UncutLink);
            // Angle limits are checked on the first four links only: zero on the link at the
            // candy, ±15 on the next three.
            if (i < 4)
            {
                Assert.Equal(i == 0 ? 0 : 15, hinge.limits.max);
                Assert.Equal(-hinge.limits.max, hinge.limits.min);
            }
            previous = link.GetComponent<Rigidbody2D>();
        }
        // The last link carries a second hinge that ties it to the hook's own body; the distance
        // joint from the hook to the candy is max-only at 4.
        Assert.Same(rope.GetComponent<Rigidbody2D>(), All<HingeJoint2D>(previous.gameObject)[1].connectedBody);
        DistanceJoint2D distance = rope.GetComponent<DistanceJoint2D>();
        Assert.Same(candy, distance.connectedBody);
        Assert.True(distance.maxDistanceOnly);
        Assert.Equal(4, distance.distance, 4);
    }

    [Fact]
    public void CutterCutsACuttableLinkOnlyWithTheButtonHeldAndOnce()
    {
        EnterLevel(1);
        Lolipop candy = Unpack();
        RopeHinge rope = Rope("Hook 1");
        GameObject cutter = Scenes.Find("Cutter");
        GameObject link = rope.transform.GetChild(9).gameObject;
        // One frame after the pointer moves, the cutter sits at the pointer, because screen points
        // map one to one onto world points.
        Input.mousePosition = new Vector3(1, 2);
        Host.Frame(Scenes.Step);
        Assert.Equal(new Vector3(1, 2), cutter.transform.position);

        // Three touches that must not cut: a cuttable link without the button held, and link 7
        // (UncutLink) with the button held.
        Scenes.Touch(cutter, link);
        Input.SetMouseButton(0, true);
        Scenes.Touch(cutter, rope.transform.GetChild(7).gameObject);
        Assert.False(rope.IsCut);

        Scenes.Touch(cutter, link);
        Assert.True(rope.IsCut);
        Assert.False(rope.GetComponent<DistanceJoint2D>().enabled);
        Assert.False(link.GetComponent<HingeJoint2D>().enabled);
        Assert.DoesNotContain(rope, candy.GetRopes());
        // Touching link 8 after the cut leaves its hinge on, and the break sound is logged once,
        // so a rope is cut only once.
        Scenes.Touch(cutter, rope.transform.GetChild(8).gameObject);
        Assert.True(rope.transform.GetChild(8).GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(1, Logged("PlayOneShot RopeBreak"));

        // After one second the cut link is about half faded; by 2.2 s every link is destroyed and
        // the rope has no children.
        Scenes.Wait(1);
        Assert.InRange(link.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
        Scenes.Wait(1.2f);
        Assert.Equal(0, rope.transform.childCount);
        Assert.True(link == null);
    }

    [Fact]
    public void CandyCollectsAStar()
    {
        EnterLevel(1);
        GameObject star = Scenes.Find("Star 2");

        // Collecting the first star lights the first HUD star only, sets OmNom's collectedStar and
        // destroys the star object.
        Scenes.Touch(Find<Lolipop>().gameObject, star);

        Assert.Equal(1, Find<GameManager>().NumberStars);
        Assert.True(Scenes.Find("HUD Star 1").activeSelf);
        Assert.False(Scenes.Find("HUD Star 2").activeSelf);
        Assert.True(Animator("OmNom").GetBool("collectedStar"));
        Assert.True(star == null);
        Assert.Equal(1, Logged("PlayOneShot Star1"));
    }

    [Theory]
    [InlineData("Obstacle")]
    [InlineData("Wall")]
    public void HazardBreaksTheCandyAndUpsetOmNomRestartsTheLevel(string hazard)
    {
        EnterLevel(1);
        Lolipop candy = Unpack();
        List<RopeHinge> ropes = candy.GetRopes().ToList();

        // Obstacle and Wall both destroy the candy and cut all its ropes, but only the obstacle
        // logs the Break sound.
        Scenes.Touch(candy.gameObject, Scenes.Find(hazard));
        Assert.True(candy == null);
        Assert.All(ropes, rope => Assert.True(rope.IsCut));
        Assert.True(Animator("OmNom").GetBool("upset"));
        Assert.Equal(hazard == "Obstacle" ? 1 : 0, Logged("PlayOneShot Break"));

        // After the restart, the level is still unloaded at 1.4 s and loaded again by 1.6 s, so
        // the curtain delay lies between the two.
        Find<OmNom>().RestartLevelGameManager();
        Assert.True(Animator("Curtains").GetBool("Close"));
        Scenes.Wait(1.4f);
        Assert.Null(Find<Lolipop>());
        Scenes.Wait(0.2f);
        Assert.Equal("Level 1", ActiveScene);
        Assert.NotNull(Find<Lolipop>());
    }

    [Fact]
    public void MovingObstaclePingPongsBetweenStartAndEnd()
    {
        EnterLevel(1);
        Transform obstacle = Scenes.Find("Obstacle").transform;
        // Moving at 2 units a second, the obstacle goes from x = −4 to −2 in 1 s and reaches 4 at
        // 4 s. At 5 s it has come back to about 2, with a little slack for the frame step. y stays
        // at −1.
        Assert.Equal(new Vector3(-4, -1), obstacle.position);

        Scenes.Wait(1);
        Assert.Equal(-2, obstacle.position.x, 3);
        Scenes.Wait(3);
        Assert.Equal(4, obstacle.position.x, 3);
        Scenes.Wait(1);
        Assert.InRange(obstacle.position.x, 2, 2.1f);
        Assert.Equal(-1, obstacle.position.y);
    }

    [Fact]
    public void BubbleSlowsAndFloatsTheCandyUntilBurst()
    {
        EnterLevel(2);
        Lolipop candy = Unpack();
        Rigidbody2D body = candy.GetComponent<Rigidbody2D>();
        Rigidbody2D link = Rope("Hook 1").transform.GetChild(0).GetComponent<Rigidbody2D>();
        GameObject bubble = Scenes.Find("Bubble");
        body.velocity = new Vector2(0, -5);

        // Entering the bubble makes the first rope link weigh 0.3 at once, while the candy's own
        // mass and gravity change only later.
        Scenes.Touch(bubble, candy.gameObject);
        Assert.True(candy.InBubble);
        Assert.Same(bubble, candy.Bubble);
        Assert.Equal(0.3f, link.mass);
        Scenes.Wait(0.1f);
        // The expected exponents put the fall speed at −5·e^−0.8 after 0.1 s and −5·e^−1.8 after
        // 0.3 s. So the exponent grows by 0.8 in the first 0.1 s and by 1.0 in the next 0.2 s.
        Assert.Equal(-5 * Mathf.Exp(-0.8f), body.velocity.y, 4);
        Assert.Equal(1, body.mass);
        Scenes.Wait(0.2f);
        Assert.Equal(-5 * Mathf.Exp(-1.8f), body.velocity.y, 4);
        // By 0.3 s the candy has mass 0.5 and gravity scale −0.3, so it floats upward.
        Assert.Equal((0.5f, -0.3f), (body.mass, body.gravityScale));

        // The bubble follows the candy within one frame.
        candy.transform.position = new Vector3(1, 1);
        Host.Frame(Scenes.Step);
        Assert.Equal(new Vector3(1, 1), bubble.transform.position);

        // Bursting puts the candy's mass and gravity scale and the link mass back to 1, and
        // destroys the bubble.
        bubble.GetComponent<Bubble>().BurstBubble();
        Assert.Equal((1f, 1f, 1f), (body.mass, body.gravityScale, link.mass));
        Assert.False(candy.InBubble);
        Assert.True(bubble == null);
        Assert.Equal(1, Logged("PlayOneShot BubbleBreak"));
    }

    [Fact]
    public void ExtraBubblesPopAndUntouchedOnesStay()
    {
        EnterLevel(2);
        Lolipop candy = Unpack();
        GameObject bubble = Scenes.Find("Bubble");
        GameObject second = Object.Instantiate(bubble, null);
        GameObject untouched = Object.Instantiate(bubble, null);
        Host.Frame(Scenes.Step);

        // Bursting a bubble that holds no candy leaves it in place.
        untouched.GetComponent<Bubble>().BurstBubble();
        Assert.True(untouched != null);
        // A second bubble touching a candy that is already in a bubble is destroyed, and the candy
        // keeps the first bubble.
        Scenes.Touch(bubble, candy.gameObject);
        Scenes.Touch(second, candy.gameObject);
        Assert.True(second == null);
        Assert.Same(bubble, candy.Bubble);

        // Destroying the candy takes the bubble that holds it down by the next frame and leaves
        // the other bubbles.
        candy.DestroyLolipop();
        Host.Frame(Scenes.Step);
        Assert.True(bubble == null);
        Assert.True(untouched != null);
    }

    [Fact]
    public void AutoRopeTiesTheCandyOnceAndLightWhenInABubble()
    {
        EnterLevel(2);
        GameObject autoRope = Scenes.Find("AutoRope");
        Lolipop candy = Find<Lolipop>();
        // Without contact the auto rope keeps a single child even after a second of waiting.
        Assert.Equal(3, autoRope.GetComponent<CircleCollider2D>().radius);
        Assert.Equal(new Vector3(0.3f, 0.3f), Scenes.Find("DottedLine").transform.localScale);
        Scenes.Wait(1);
        Assert.Equal(1, autoRope.transform.childCount);

        // The second touch is ignored: one sound, ten new links, and the candy's ropes grow from
        // two to three.
        Scenes.Touch(autoRope, candy.gameObject);
        Scenes.Touch(autoRope, candy.gameObject);
        Scenes.Wait(1);
        Assert.Equal(11, autoRope.transform.childCount);
        Assert.Equal(3, candy.GetRopes().Count);
        Assert.Contains(autoRope.GetComponent<AutoRope>(), candy.GetRopes());
        Assert.Equal(1, Logged("PlayOneShot RopeGet"));
        Assert.Equal(1, autoRope.transform.GetChild(1).GetComponent<Rigidbody2D>().mass);

        // Restarting the game and touching the bubble first makes the auto rope's new link 0.3 at
        // once, just as the bubble does for rope links.
        Scenes.Start();
        EnterLevel(2);
        autoRope = Scenes.Find("AutoRope");
        Scenes.Touch(Scenes.Find("Bubble"), Find<Lolipop>().gameObject);
        Scenes.Touch(autoRope, Find<Lolipop>().gameObject);
        Assert.Equal(0.3f, autoRope.transform.GetChild(1).GetComponent<Rigidbody2D>().mass);
    }

    [Fact]
    public void CushionPuffsWindThenPumpsAndRestartsOnAClickDuringAPuff()
    {
        EnterLevel(2);
        Cushion cushion = Find<Cushion>();
        GameObject wind = Scenes.Find("Wind");
        Animator animator = Animator("Cushion");

        // Each click shows the wind for less than 0.04 s. A click while IsTouched is still set
        // starts the puff again.
        cushion.CushionClick();
        Assert.True(wind.activeSelf && animator.GetBool("IsTouched"));
        Scenes.Wait(0.04f);
        Assert.False(wind.activeSelf);

        cushion.CushionClick();
        Assert.True(wind.activeSelf);
        Scenes.Wait(0.04f);
        Assert.False(wind.activeSelf);
        // After the second click, IsTouched lasts past 0.08 s. The Pump sound is logged once, only
        // when it clears by 0.12 s.
        Scenes.Wait(0.04f);
        Assert.True(animator.GetBool("IsTouched"));
        Assert.Equal(0, Logged("PlayOneShot Pump"));
        Scenes.Wait(0.04f);
        Assert.False(animator.GetBool("IsTouched"));
        Assert.Equal(1, Logged("PlayOneShot Pump"));
    }

    [Fact]
    public void OmNomOpensItsMouthEatsTheCandyAndShowsTheResult()
    {
        EnterLevel(2);
        Lolipop candy = Unpack();
        OmNom omNom = Find<OmNom>();
        Animator animator = Animator("OmNom");
        GameObject bubble = Scenes.Find("Bubble");
        Scenes.Touch(candy.gameObject, Scenes.Find("Star 1"));
        Scenes.Touch(candy.gameObject, Scenes.Find("Star 2"));
        Scenes.Touch(bubble, candy.gameObject);
        Assert.False(omNom.IsNear);

        // OmNom counts as near at y = −1.5 but not at y = −1, and mirrors the flag in its isNear
        // parameter.
        candy.transform.position = new Vector3(0, -1.5f);
        Host.Frame(Scenes.Step);
        Assert.True(omNom.IsNear && animator.GetBool("isNear"));
        candy.transform.position = new Vector3(0, -1);
        Host.Frame(Scenes.Step);
        Assert.False(omNom.IsNear || animator.GetBool("isNear"));

        candy.transform.position = new Vector3(0, -2);
        List<RopeHinge> ropes = candy.GetRopes().ToList();
        // Touching OmNom cuts every rope, makes the candy kinematic, pops its bubble and sets
        // inMouth.
        Scenes.Touch(candy.gameObject, omNom.gameObject);
        Assert.All(ropes, rope => Assert.True(rope.IsCut));
        Assert.Equal(RigidbodyType2D.Kinematic, candy.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(bubble == null);
        Assert.True(animator.GetBool("inMouth"));
        // Within one frame the candy moves down, shrinks and fades; within a second it is gone.
        Host.Frame(Scenes.Step);
        Assert.InRange(candy.transform.position.y, -2.95f, -2.05f);
        Assert.True(candy.transform.localScale.x < 1);
        Assert.True(candy.GetComponent<SpriteRenderer>().color.a < 1);
        Scenes.Wait(1);
        Assert.True(candy == null);

        omNom.Winning();
        Assert.True(Animator("Curtains").GetBool("Close"));
        Scenes.Wait(1.4f);
        Assert.False(Scenes.Find("ResultMenu").activeSelf);
        Scenes.Wait(0.2f);
        Assert.True(Scenes.Find("ResultMenu").activeSelf);
        // Two stars were collected, so the first two result stars are lit and the third is not.
        Assert.Equal(new[] { true, true, false },
            new[] { 1, 2, 3 }.Select(i => Scenes.Find("Result Star " + i).activeSelf));
    }

    [Fact]
    public void PauseMenuStopsTimeAndMutesTheMusicUntilPlay()
    {
        EnterLevel(1);
        UIManager ui = Find<UIManager>();
        AudioSource music = BackgroundMusicManager.instance.GetComponent<AudioSource>();

        // The pause menu sets the time scale and the music volume to 0, and Play sets them back to
        // 1. Music turned off stays at volume 0 after Play.
        ui.MenuButtonPointerUp();
        Assert.Equal((true, 0f, 0f), (Scenes.Find("PausePanel").activeSelf, Time.timeScale, music.volume));
        ui.PlayButtonPointerUp();
        Assert.Equal((false, 1f, 1f), (Scenes.Find("PausePanel").activeSelf, Time.timeScale, music.volume));

        ui.MusicButtonPointerUp();
        ui.MenuButtonPointerUp();
        ui.PlayButtonPointerUp();
        Assert.Equal((1f, 0f), (Time.timeScale, music.volume));

        // Leaving for the levels menu puts time back to 1 at once and switches the clip to
        // MenuMusic. The scene changes only between 1.4 s and 1.6 s.
        ui.MenuButtonPointerUp();
        ui.LevelsButtonPointerUp();
        Assert.Equal((1f, "MenuMusic"), (Time.timeScale, music.clip.name));
        Assert.Equal(1, Logged(": Pause MenuMusic"));
        Scenes.Wait(1.4f);
        Assert.Equal("Level 1", ActiveScene);
        Scenes.Wait(0.2f);
        Assert.Equal("LevelsMenu", ActiveScene);
        Assert.Equal(2, Logged("UnPause MenuMusic"));
    }

    [Fact]
    public void RestartButtonReloadsTheLevelAfterTheCurtains()
    {
        EnterLevel(1);
        // Moving the candy checks that a restart rebuilds it at its starting point, (0, 2).
        Find<Lolipop>().transform.position = new Vector3(5, 5);

        Find<UIManager>().RestartButtonPointerUp();
        Scenes.Wait(1.6f);

        Assert.Equal("Level 1", ActiveScene);
        Assert.Equal(new Vector3(0, 2), Find<Lolipop>().transform.position);
        Assert.Equal("Level 1", SceneData.instance.PreviousScene);
    }

    [Fact]
    public void InterfaceButtonsToggleSoundsAndHighlightOnHover()
    {
        EnterLevel(1);
        UIManager ui = Find<UIManager>();
        var buttons = new[]
        {
            ("Restart", "restart"), ("Menu", "menu"), ("Play", "play"), ("Levels", "levels"),
            ("ResultRestart", "resRestart"), ("ResultLevels", "resLevels"), ("ResultNextLevel", "nextLevel")
        };
        // The enter and exit handlers are found by name through reflection. Entering adds HL to
        // the sprite name, and exiting puts the plain name back.
        foreach ((string handler, string button) in buttons)
        {
            Image image = Scenes.Find(button + "Button").GetComponent<Image>();
            typeof(UIManager).GetMethod(handler + "ButtonPointerEnter").Invoke(ui, null);
            Assert.Equal(button + "HL", image.sprite.name);
            typeof(UIManager).GetMethod(handler + "ButtonPointerExit").Invoke(ui, null);
            Assert.Equal(button, image.sprite.name);
        }

        Image music = Scenes.Find("musicButton").GetComponent<Image>();
        // The music and sound toggles switch their sprites to the Off set, which keeps its own HL
        // variant. Sound off also mutes the effects source.
        ui.MusicButtonPointerUp();
        Assert.Equal(("musicOff", false), (music.sprite.name, BackgroundMusicManager.instance.IsMusicOn));
        ui.MusicButtonPointerEnter();
        Assert.Equal("musicOffHL", music.sprite.name);
        ui.MusicButtonPointerExit();
        Assert.Equal("musicOff", music.sprite.name);

        Image sound = Scenes.Find("soundButton").GetComponent<Image>();
        ui.SoundButtonPointerUp();
        Assert.Equal(("soundOff", false, 0f),
            (sound.sprite.name, SoundEffectManager.instance.IsSoundOn, SoundEffectManager.instance.GetComponent<AudioSource>().volume));
        ui.SoundButtonPointerEnter();
        Assert.Equal("soundOffHL", sound.sprite.name);
        ui.SoundButtonPointerExit();
        Assert.Equal("soundOff", sound.sprite.name);
    }

    [Fact]
    public void ResultMenuRestartsGoesToTheLevelsOrOnToTheNextLevel()
    {
        EnterLevel(1);
        Win();
        // A restart from the result menu reloads Level 1 and hides the result menu.
        Find<UIManager>().ResultRestartButtonPointerUp();
        Frames();
        Assert.Equal("Level 1", ActiveScene);
        Assert.False(Scenes.Find("ResultMenu").activeSelf);

        Win();
        Find<UIManager>().ResultLevelsButtonPointerUp();
        Frames();
        Assert.Equal("LevelsMenu", ActiveScene);
        Assert.Equal(2, Logged("Play MenuMusic"));
        Assert.Equal(2, Logged("UnPause MenuMusic"));

        Find<LevelsMenu>().LevelClick(1);
        Frames();
        Win();
        Find<UIManager>().ResultNextLevelButtonPointerUp();
        Frames();
        Assert.Equal("Level 2", ActiveScene);

        // Next level from Level 2 returns to the levels menu.
        Win();
        Find<UIManager>().ResultNextLevelButtonPointerUp();
        Frames();
        Assert.Equal("LevelsMenu", ActiveScene);
    }

    [Fact]
    public void RopeAndRopeSpringHangTheCandyFromTheirHooks()
    {
        EnterLevel(1);
        GameObject candy = Find<Lolipop>().gameObject;
        // Both builders are given their fields by name through Host.Set and run on the next frame.
        // Each makes a three-link chain from a bare hook body to the candy.
        Rigidbody2D hook = new GameObject("Hook").AddComponent<Rigidbody2D>();
        GameObject springA = Scenes.LinkPrefab("Spring A");
        GameObject springB = Scenes.LinkPrefab("Spring B");
        springA.AddComponent<SpringJoint2D>();
        springB.AddComponent<SpringJoint2D>();
        springA.GetComponent<Rigidbody2D>().mass = 3;
        var rope = new GameObject("Rope").AddComponent<Rope>();
        var spring = new GameObject("RopeSpring").AddComponent<RopeSpring>();
        foreach (MonoBehaviour builder in new MonoBehaviour[] { rope, spring })
        {
            Host.Set(builder, "hook", hook);
            Host.Set(builder, "lolipop", candy);
            Host.Set(builder, "numberLinks", 3);
        }
        Host.Set(rope, "linkPrefab", Scenes.LinkPrefab("Link"));
        Host.Set(spring, "linkPrefab_1", springA);
        Host.Set(spring, "linkPrefab_2", springB);

        Host.Frame(Scenes.Step);

        Rigidbody2D previousLink = hook;
        Rigidbody2D previousSpring = hook;
        for (int i = 0; i < 3; i++)
        {
            Transform link = rope.transform.GetChild(i);
            Transform springLink = spring.transform.GetChild(i);
            // The rope links hinge on the previous body. The spring links use spring joints and
            // alternate A, B, A.
            Assert.Same(previousLink, link.GetComponent<HingeJoint2D>().connectedBody);
            Assert.Same(previousSpring, springLink.GetComponent<SpringJoint2D>().connectedBody);
            Assert.Equal(i == 1 ? "Spring B" : "Spring A", springLink.gameObject.name);
            previousLink = link.GetComponent<Rigidbody2D>();
            previousSpring = springLink.GetComponent<Rigidbody2D>();
        }
        // The candy's last two hinges attach it to the ends of the two chains, rope first.
        List<HingeJoint2D> pins = All<HingeJoint2D>(candy);
        Assert.Equal(new[] { previousLink, previousSpring }, pins.Skip(pins.Count - 2).Select(pin => pin.connectedBody));

        // TurnOffMass sets the first spring link to 1, even though its prefab was given mass 3.
        spring.TurnOffMass();
        Assert.Equal(1, spring.transform.GetChild(0).GetComponent<Rigidbody2D>().mass);
        // After 2.5 s of fading the links are nearly transparent but still present.
        spring.FadeEffect();
        Scenes.Wait(2.5f);
        Assert.Equal(3, spring.transform.childCount);
        Assert.True(spring.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a < 0.05f);
    }
}
