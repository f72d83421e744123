/*
 * Runs the in-level HUD: stars, audio toggles, restart, pause panel and the result menu, plus the
 * curtain animation at level start. Awake finds the GameManager and curtain Animator; Start
 * triggers the curtain animation from the previous scene's name, caches every button image and
 * syncs the audio icons. Each button has enter and exit handlers that swap highlighted and plain
 * sprites, and a pointer-up handler that plays a tap then hands the action to GameManager. Star
 * counts shown here are read from GameManager.NumberStars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    [Header("Stars")]
    [SerializeField] private List<GameObject> StarsUI;

    [Header("Music button")]
    [SerializeField] private GameObject musicButton;
    [SerializeField] private Sprite musicUnMuteIcon;
    [SerializeField] private Sprite musicUnMuteIconHL;
    [SerializeField] private Sprite musicMuteIcon;
    [SerializeField] private Sprite musicMuteIconHL;
    private Image _musicButtonImage;


    [Header("Sound button")]
    [SerializeField] private GameObject soundButton;
    [SerializeField] private Sprite soundUnMuteIcon;
    [SerializeField] private Sprite soundUnMuteIconHL;
    [SerializeField] private Sprite soundMuteIcon;
    [SerializeField] private Sprite soundMuteIconHL;
    private Image _soundButtonImage;


    [Header("Restart button")]
    [SerializeField] private GameObject restartButton;
    [SerializeField] private Sprite restartIcon;
    [SerializeField] private Sprite restartIconHL;
    private Image _restartButtonImage;


    [Header("Menu button")]
    [SerializeField] private GameObject menuButton;
    [SerializeField] private Sprite menuIcon;
    [SerializeField] private Sprite menuIconHL;
    private Image _menuButtonImage;


    [Header("Pause menu")]
    [SerializeField] private GameObject pausePanel;

    [Header("Play button")]
    [SerializeField] private GameObject playButton;
    [SerializeField] private Sprite playIcon;
    [SerializeField] private Sprite playIconHL;
    private Image _playButtonImage;


    [Header("Levels button")]
    [SerializeField] private GameObject levelsButton;
    [SerializeField] private Sprite levelsIcon;
    [SerializeField] private Sprite levelsIconHL;
    private Image _levelsButtonImage;

    [Header("Result Menu")]
    [SerializeField] private GameObject resultMenu;

    [Header("Res_Stars")]
    [SerializeField] private List<GameObject> resStarsUI;

    [Header("Res_Restart button")]
    [SerializeField] private GameObject resRestartButton;
    [SerializeField] private Sprite resRestartIcon;
    [SerializeField] private Sprite resRestartIconHL;
    private Image _resRestartButtonImage;


    [Header("Res_Levels button")]
    [SerializeField] private GameObject resLevelsButton;
    [SerializeField] private Sprite resLevelsIcon;
    [SerializeField] private Sprite resLevelsIconHL;
    private Image _resLevelsButtonImage;

    [Header("Next level button")]
    [SerializeField] private GameObject nextLevelButton;
    [SerializeField] private Sprite nextLevelIcon;
    [SerializeField] private Sprite nextLevelIconHL;
    private Image _nextLevelButtonImage;

    private GameManager _gameManager;
    private Animator _curtainsAnimator;

    private void Awake()
    {
        _gameManager = FindObjectOfType<GameManager>();
        // Requires a Curtains object in the scene carrying an Animator.
        _curtainsAnimator = FindObjectOfType<Curtains>().GetComponent<Animator>();
    }

    private void Start()
    {
        // The curtains are triggered before the button images are cached; this uses only the
        // Animator found in Awake.
        OpenCurtains();

        _musicButtonImage = musicButton.GetComponent<Image>();
        _soundButtonImage = soundButton.GetComponent<Image>();

        _restartButtonImage = restartButton.GetComponent<Image>();
        _menuButtonImage = menuButton.GetComponent<Image>();

        _playButtonImage = playButton.GetComponent<Image>();
        _levelsButtonImage = levelsButton.GetComponent<Image>();

        _resRestartButtonImage = resRestartButton.GetComponent<Image>();
        _resLevelsButtonImage = resLevelsButton.GetComponent<Image>();

        _nextLevelButtonImage = nextLevelButton.GetComponent<Image>();
        // Needs the music and sound button images cached above.
        SaveStateIcons();
    }
    private void OpenCurtains()
    {
        // Coming from a scene whose name contains "LevelsMenu" plays the "Unpacking" trigger and
        // stops the background music.
        if (SceneData.instance.PreviousScene.Contains("LevelsMenu"))
        {
            _curtainsAnimator.SetTrigger("Unpacking");
            BackgroundMusicManager.instance.StopMusic();
        }
        else if (SceneData.instance.PreviousScene.Contains("Level "))
        {
            // A name containing "Level " (with the space), such as "Level 3", plays "Open"; any
            // other previous scene triggers nothing.
            _curtainsAnimator.SetTrigger("Open");
        }
    }

    /// <summary>
    /// Starts game music and enables the lollipop's gravity through GameManager.
    /// </summary>
    public void TurnOnGravityAndMusic()
    {
        BackgroundMusicManager.instance.StartPlayGameMusic();
        TurnOnGravityGameManager();
    }

    public void TurnOnGravityGameManager()
    {
        _gameManager.TurnOnGravityLolipop();
    }

    /// <summary>
    /// Fires the Animator's "Close" trigger.
    /// </summary>
    public void CloseCurtains()
    {
        _curtainsAnimator.SetTrigger("Close");
    }

    public void AddStar()
    {
        // Index is NumberStars - 1, so GameManager must count the star first: NumberStars 1 lights
        // StarsUI[0].
        StarsUI[_gameManager.NumberStars - 1].SetActive(true);
    }

    /// <summary>
    /// Sets each icon to the plain variant matching the manager's current state.
    /// </summary>
    private void SaveStateIcons()
    {
        if (SoundEffectManager.instance.IsSoundOn)
        {
            _soundButtonImage.sprite = soundUnMuteIcon;
        }
        else
        {
            _soundButtonImage.sprite = soundMuteIcon;
        }

        if (BackgroundMusicManager.instance.IsMusicOn)
        {
            _musicButtonImage.sprite = musicUnMuteIcon;
        }
        else
        {
            _musicButtonImage.sprite = musicMuteIcon;
        }
    }



    public void RestartButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();
        // Restart is left to GameManager after the tap plays.
        _gameManager.RestartLevel();
    }
    public void RestartButtonPointerEnter()
    {
        _restartButtonImage.sprite = restartIconHL;
    }

    public void RestartButtonPointerExit()
    {
        _restartButtonImage.sprite = restartIcon;
    }



    /// <summary>
    /// The icon shown is for the state the toggle is about to switch to, before
    /// ChangeMusicManagerState runs.
    /// </summary>
    public void MusicButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();

        if (BackgroundMusicManager.instance.IsMusicOn)
        {
            _musicButtonImage.sprite = musicMuteIcon;
        }
        else
        {
            _musicButtonImage.sprite = musicUnMuteIcon;
        }

        BackgroundMusicManager.instance.ChangeMusicManagerState();
    }

    /// <summary>
    /// Hover swaps in the highlighted icon for the current music state; exit restores the plain
    /// one.
    /// </summary>
    public void MusicButtonPointerEnter()
    {
        if (BackgroundMusicManager.instance.IsMusicOn)
        {
            _musicButtonImage.sprite = musicUnMuteIconHL;
        }
        else
        {
            _musicButtonImage.sprite = musicMuteIconHL;
        }
    }

    public void MusicButtonPointerExit()
    {
        if (BackgroundMusicManager.instance.IsMusicOn)
        {
            _musicButtonImage.sprite = musicUnMuteIcon;
        }
        else
        {
            _musicButtonImage.sprite = musicMuteIcon;
        }
    }



    /// <summary>
    /// The tap plays before muting, so it is heard when sound turns off and silent when it turns
    /// on.
    /// </summary>
    public void SoundButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();

        if (SoundEffectManager.instance.IsSoundOn)
        {
            _soundButtonImage.sprite = soundMuteIcon;
        }
        else
        {
            _soundButtonImage.sprite = soundUnMuteIcon;
        }

        SoundEffectManager.instance.ChangeSoundManagerState();
    }

    public void SoundButtonPointerEnter()
    {
        if (SoundEffectManager.instance.IsSoundOn)
        {
            _soundButtonImage.sprite = soundUnMuteIconHL;
        }
        else
        {
            _soundButtonImage.sprite = soundMuteIconHL;
        }
    }

    public void SoundButtonPointerExit()
    {
        if (SoundEffectManager.instance.IsSoundOn)
        {
            _soundButtonImage.sprite = soundUnMuteIcon;
        }
        else
        {
            _soundButtonImage.sprite = soundMuteIcon;
        }
    }



    /// <summary>
    /// Shows the pause panel, then asks GameManager to pause.
    /// </summary>
    public void MenuButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();

        pausePanel.SetActive(true);
        _gameManager.PauseGame();
    }

    public void MenuButtonPointerEnter()
    {
        _menuButtonImage.sprite = menuIconHL;
    }

    public void MenuButtonPointerExit()
    {
        _menuButtonImage.sprite = menuIcon;
    }



    /// <summary>
    /// Hides the pause panel and resumes through GameManager.
    /// </summary>
    public void PlayButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();

        pausePanel.SetActive(false);
        _gameManager.ResumeGame();
    }

    public void PlayButtonPointerEnter()
    {
        _playButtonImage.sprite = playIconHL;
    }

    public void PlayButtonPointerExit()
    {
        _playButtonImage.sprite = playIcon;
    }



    public void LevelsButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();
        _gameManager.LoadLevelsMenu();
    }

    public void LevelsButtonPointerEnter()
    {
        _levelsButtonImage.sprite = levelsIconHL;
    }

    public void LevelsButtonPointerExit()
    {
        _levelsButtonImage.sprite = levelsIcon;
    }



    /// <summary>
    /// Result-menu restart goes through a separate GameManager method from the in-game restart.
    /// </summary>
    public void ResultRestartButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();
        _gameManager.RestartLevelInResultMenu();
    }

    public void ResultRestartButtonPointerEnter()
    {
        _resRestartButtonImage.sprite = resRestartIconHL;
    }

    public void ResultRestartButtonPointerExit()
    {
        _resRestartButtonImage.sprite = resRestartIcon;
    }



    public void ResultLevelsButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();
        _gameManager.LoadLevelsMenuInResultMenu();
    }

    public void ResultLevelsButtonPointerEnter()
    {
        _resLevelsButtonImage.sprite = resLevelsIconHL;
    }

    public void ResultLevelsButtonPointerExit()
    {
        _resLevelsButtonImage.sprite = resLevelsIcon;
    }

    public void ResultNextLevelButtonPointerUp()
    {
        SoundEffectManager.instance.PlayTapSound();
        _gameManager.NextLevelInResultMenu();
    }

    public void ResultNextLevelButtonPointerEnter()
    {
        _nextLevelButtonImage.sprite = nextLevelIconHL;
    }

    public void ResultNextLevelButtonPointerExit()
    {
        _nextLevelButtonImage.sprite = nextLevelIcon;
    }

    /// <summary>
    /// The result menu is activated before its stars are lit.
    /// </summary>
    public void ShowResultMenu()
    {
        resultMenu.SetActive(true);
        ShowNumberStars();
    }

    private void ShowNumberStars()
    {
        // Activates the first NumberStars entries: 3 stars lights resStarsUI[0] to [2], so the
        // list needs at least as many entries as the highest star count.
        for (int i = 0; i < _gameManager.NumberStars; i++)
        {
            resStarsUI[i].SetActive(true);
        }
    }
}
