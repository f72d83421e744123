/*
 * Plays menu or game music through one persistent AudioSource. The first instance registers itself
 * as the static instance and survives scene loads, while any later copy deactivates and destroys
 * itself. Muting works by volume, so playback keeps running silently. IsMusicOn records the
 * player's on/off choice separately from temporary mutes such as pausing.
 */
using UnityEngine;

public class BackgroundMusicManager : MonoBehaviour
{
    public static BackgroundMusicManager instance;

    [SerializeField] private AudioClip _menuMusic;
    [SerializeField] private AudioClip _gameMusic;

    private AudioSource _audioSource;

    public bool IsMusicOn;

    private void Awake()
    {
        ManageSingleton();
    }

    private void ManageSingleton()
    {
        if (instance != null)
        {
            // Deactivating first stops the duplicate's Start from running and restarting the music
            // before the deferred Destroy takes effect.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            IsMusicOn = true;
            _audioSource = GetComponent<AudioSource>();
        }
    }

    public void Start()
    {
        StartPlayMenuMusic();
    }

    public void StartPlayMenuMusic()
    {
        StartPlayMusic(_menuMusic);
    }

    public void StartPlayGameMusic()
    {
        StartPlayMusic(_gameMusic);
    }

    private void StartPlayMusic(AudioClip audioClip)
    {
        _audioSource.clip = audioClip;
        _audioSource.Play();
    }

    public void StopMusic()
    {
        _audioSource.Stop();
    }

    public void PauseMusic()
    {
        _audioSource.Pause();
    }

    public void UnPauseMusic()
    {
        _audioSource.UnPause();
    }

    public void MuteMusicManager()
    {
        _audioSource.volume = 0f;
    }

    public void UnMuteMusicManager()
    {
        _audioSource.volume = 1f;
    }

    /// <summary>
    /// Restores full volume only when the player has music enabled; otherwise the volume stays as
    /// it is.
    /// </summary>
    public void UnMuteMusicWithCondition()
    {
        if (IsMusicOn)
        {
            _audioSource.volume = 1f;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// The volume change follows the old value: music that was on gets muted, and music that was
    /// off goes back to full volume.
    /// </summary>
    public void ChangeMusicManagerState()
    {
        if(IsMusicOn)
        {
            MuteMusicManager();
        }
        else
        {
            UnMuteMusicManager();
        }

        IsMusicOn = !IsMusicOn;
    }
}
