/*
 * Keeps the music and sound toggle buttons on the settings screen in step with the two persistent
 * audio managers. Start caches the button images and sets their icons from the managers' current
 * state; pointer enter and exit swap in highlighted or plain icons for the same state, and pointer
 * up plays a tap, shows the icon for the opposite state, then toggles the manager. Both manager
 * instances must already exist when this screen starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsMenu : MonoBehaviour
{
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

    private void Start()
    {
        // The images must be cached before SaveStateIcons, which writes their sprites.
        _musicButtonImage = musicButton.GetComponent<Image>();
        _soundButtonImage = soundButton.GetComponent<Image>();

        SaveStateIcons();
    }

    /// <summary>
    /// Sets each icon to the plain variant matching the manager's current on or off state.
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

    public void ExitButtonClick()
    {
        SoundEffectManager.instance.PlayTapSound();
        SceneManager.LoadScene("MainMenu");
    }

    public void MusicButtonPointerUp()
    {
        // The tap sound plays before the toggle, so it follows the sound state, not the music
        // state.
        SoundEffectManager.instance.PlayTapSound();

        // The icon is chosen from the state before the toggle and shows its opposite: music on
        // gives the mute icon, which matches once ChangeMusicManagerState has run.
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
    /// On hover the highlighted icon for the current state is shown; exit restores the plain one.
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
    /// Same pattern as the music button: tap, icon for the opposite state, then toggle; a tap given
    /// while sound is on plays at full volume before muting.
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
}
