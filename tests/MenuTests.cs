/*
 * Exercises the menu flow end to end through the GameTest base: each test clicks a menu handler
 * found in the live scene, runs frames, then checks the active scene, the persistent singletons,
 * button sprites and the log. Scene switches are asserted only after Frames(), while values a
 * handler sets directly are asserted before it. The last test drives a Test component with held
 * keys and checks the Rigidbody2D velocity after one frame.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Walks MainMenu to BoxesMenu, back, into Settings, then quits from a fresh start.
    /// </summary>
    [Fact]
    public void MainMenuOpensBoxesAndSettingsAndQuits()
    {
        Find<MainMenu>().PlayButtonClick();
        Frames();
        Assert.Equal("BoxesMenu", ActiveScene);

        Find<BoxesMenu>().ExitButtonClick();
        Frames();
        Find<MainMenu>().SettingsButtonClick();
        Frames();
        Assert.Equal("Settings", ActiveScene);

        // Restarts the scene setup so MainMenu is present again for the quit click.
        Scenes.Start();
        Find<MainMenu>().ExitButtonClick();
        Assert.True(Host.QuitRequested);
        // Four clicks were made (play, boxes exit, settings, main menu exit), so four tap sounds
        // are expected.
        Assert.Equal(4, Logged("SoundEffectManager: PlayOneShot Tap"));
    }

    [Fact]
    public void PersistentObjectsSurviveLoadsAndTheirCopiesGo()
    {
        // Captures each singleton before any load so later Assert.Same calls prove the same
        // instances survived.
        BackgroundMusicManager music = BackgroundMusicManager.instance;
        SoundEffectManager sounds = SoundEffectManager.instance;
        PlayerData playerData = PlayerData.instance;
        SceneData sceneData = SceneData.instance;

        Find<MainMenu>().SettingsButtonClick();
        Frames();
        Find<SettingsMenu>().MusicButtonPointerUp();
        Find<SettingsMenu>().ExitButtonClick();
        Frames();

        Assert.Equal("MainMenu", ActiveScene);
        Assert.Same(music, BackgroundMusicManager.instance);
        Assert.Same(sounds, SoundEffectManager.instance);
        Assert.Same(playerData, PlayerData.instance);
        Assert.Same(sceneData, SceneData.instance);
        Assert.True(music != null && sceneData != null);
        // Loading MainMenu again must not leave a second manager or SceneData in the scene; any
        // copy has to be gone.
        Assert.True(Scenes.Find("BackgroundMusicManager") == null);
        Assert.True(Scenes.Find("SceneData") == null);
        // Exactly one start of the menu music across both loads means returning to MainMenu does
        // not restart it.
        Assert.Equal(1, Logged("Play MenuMusic"));

        // Music was switched off in settings, so the level's own music button must pick up that
        // state and show musicOff.
        EnterLevel(1);
        Assert.False(BackgroundMusicManager.instance.IsMusicOn);
        Assert.Equal("musicOff", Scenes.Find("musicButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SettingsToggleMusicAndSoundWithTheirIcons()
    {
        Find<MainMenu>().SettingsButtonClick();
        Frames();
        SettingsMenu settings = Find<SettingsMenu>();
        Image music = Scenes.Find("musicButton").GetComponent<Image>();
        Image sound = Scenes.Find("soundButton").GetComponent<Image>();
        AudioSource musicSource = BackgroundMusicManager.instance.GetComponent<AudioSource>();
        AudioSource soundSource = SoundEffectManager.instance.GetComponent<AudioSource>();
        Assert.Equal("musicOn", music.sprite.name);
        Assert.Equal("soundOn", sound.sprite.name);

        settings.MusicButtonPointerEnter();
        Assert.Equal("musicOnHL", music.sprite.name);
        settings.MusicButtonPointerUp();
        // One tuple assert checks sprite, flag and volume together: turning music off drops the
        // AudioSource volume to 0.
        Assert.Equal(("musicOff", false, 0f), (music.sprite.name, BackgroundMusicManager.instance.IsMusicOn, musicSource.volume));
        // The highlight sprite follows the current state, so hovering while off gives musicOffHL
        // rather than musicOnHL.
        settings.MusicButtonPointerEnter();
        Assert.Equal("musicOffHL", music.sprite.name);
        settings.MusicButtonPointerExit();
        Assert.Equal("musicOff", music.sprite.name);
        settings.MusicButtonPointerUp();
        Assert.Equal(("musicOn", true, 1f), (music.sprite.name, BackgroundMusicManager.instance.IsMusicOn, musicSource.volume));

        settings.SoundButtonPointerUp();
        Assert.Equal(("soundOff", false, 0f), (sound.sprite.name, SoundEffectManager.instance.IsSoundOn, soundSource.volume));
        settings.SoundButtonPointerEnter();
        Assert.Equal("soundOffHL", sound.sprite.name);
        settings.SoundButtonPointerExit();
        Assert.Equal("soundOff", sound.sprite.name);
        // Taps come from the settings click plus three pointer-ups: 1 + 3 = 4, so enter and exit
        // never play a tap.
        Assert.Equal(4, Logged("PlayOneShot Tap"));

        settings.ExitButtonClick();
        Frames();
        Assert.Equal("MainMenu", ActiveScene);
        // Reopening settings rebuilds the buttons, which must show the stored states: sound off,
        // music on.
        Find<MainMenu>().SettingsButtonClick();
        Frames();
        Assert.Equal("soundOff", Scenes.Find("soundButton").GetComponent<Image>().sprite.name);
        Assert.Equal("musicOn", Scenes.Find("musicButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void BoxesMenuOpensTheLevelsOrGoesBack()
    {
        Find<MainMenu>().PlayButtonClick();
        Frames();
        Find<BoxesMenu>().BoxClick();
        Frames();
        Assert.Equal("LevelsMenu", ActiveScene);

        Find<LevelsMenu>().ExitButtonClick();
        Frames();
        // A bare PointerEventData is enough for BoxButton's pointer-up to open LevelsMenu like
        // BoxClick does.
        Find<BoxButton>().OnPointerUp(new PointerEventData());
        Frames();
        Assert.Equal("LevelsMenu", ActiveScene);

        Find<LevelsMenu>().ExitButtonClick();
        Frames();
        Find<BoxesMenu>().ExitButtonClick();
        Frames();
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void LevelsMenuUnpausesTheMusicAndOpensTheChosenLevel()
    {
        Find<MainMenu>().PlayButtonClick();
        Frames();
        Find<BoxesMenu>().BoxClick();
        Frames();
        // Reaching LevelsMenu logs one unpause of the menu music.
        Assert.Equal(1, Logged("BackgroundMusicManager: UnPause MenuMusic"));

        Find<LevelsMenu>().ExitButtonClick();
        Frames();
        Assert.Equal("BoxesMenu", ActiveScene);
        Find<BoxesMenu>().BoxClick();
        Frames();

        // Sets a different value first so the next asserts show that LevelClick overwrites it.
        SceneData.instance.PreviousScene = "Level 1";
        Find<LevelsMenu>().LevelClick(2);
        // Checked before Frames(): LevelClick stores the level and previous scene at once, and the
        // load of "Level 2" appears only after frames.
        Assert.Equal(2, PlayerData.instance.CurrentLevel);
        Assert.Equal("LevelsMenu", SceneData.instance.PreviousScene);
        Frames();
        Assert.Equal("Level 2", ActiveScene);
    }

    [Fact]
    public void SeasonsMenuGoesBackToTheMainMenu()
    {
        Find<MainMenu>().PlayButtonClick();
        Frames();
        // The SeasonsMenu is built directly on a new GameObject instead of being found in a scene.
        SeasonsMenu seasons = new GameObject("SeasonsMenu").AddComponent<SeasonsMenu>();

        seasons.SeasonButtonClick(1);
        Frames();
        Assert.Equal("BoxesMenu", ActiveScene);
        seasons.ExitButtonClick();
        Frames();
        Assert.Equal("MainMenu", ActiveScene);
    }

    /// <summary>
    /// W alone gives y 5 and D alone gives x 5, each at the speed of 5; WS and AD expect the same
    /// results as W and D alone.
    /// </summary>
    [Theory]
    [InlineData("W", 0, 5)]
    [InlineData("D", 5, 0)]
    [InlineData("WD", 5, 5)]
    [InlineData("WS", 0, 5)]
    [InlineData("AD", 5, 0)]
    [InlineData("", 0, 0)]
    public void TestMoverTurnsHeldKeysIntoVelocity(string keys, float x, float y)
    {
        var mover = new GameObject("Mover");
        Rigidbody2D body = mover.AddComponent<Rigidbody2D>();
        // Sets the private _speed to 5 so the expected components are 0 or 5.
        Host.Set(mover.AddComponent<Test>(), "_speed", 5f);
        foreach (char key in keys)
        {
            // Each character names a KeyCode, for example "W" parses to KeyCode.W; an empty string
            // holds no key.
            Input.SetKey(Enum.Parse<KeyCode>(key.ToString()), true);
        }

        // One frame runs so the component reads the held keys and sets the body's velocity.
        Host.Frame(Scenes.Step);

        Assert.Equal(new Vector2(x, y), body.velocity);
    }
}
