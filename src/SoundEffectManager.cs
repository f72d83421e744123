/*
 * Persistent singleton that plays one-shot sound effects through a single AudioSource and holds
 * the global sound on/off flag. Muting is done by setting the source volume to zero, so callers
 * can keep calling PlaySoundEffect whatever the state.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    public static SoundEffectManager instance;
    public bool IsSoundOn;

    [SerializeField] private AudioClip _tapSound;
    private AudioSource _audioSource;
    private void Awake()
    {
        ManageSingleton();
    }

    private void ManageSingleton()
    {
        if (instance != null)
        {
            // A later copy shuts itself off and is destroyed, leaving the first instance in place
            // with its flag and volume.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            // Only the first instance sets the flag, so sound always starts on when the game
            // loads.
            IsSoundOn = true;

            _audioSource = GetComponent<AudioSource>();
        }
    }


    public void PlayTapSound()
    {
        PlaySoundEffect(_tapSound);
    }

    /// <summary>
    /// PlayOneShot scales by the source volume, so clips are silent while sound is off.
    /// </summary>
    public void PlaySoundEffect(AudioClip audioClip)
    {
        _audioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// Volume is set from the current flag before the flag flips: on sets volume 0, off sets volume
    /// 1.
    /// </summary>
    public void ChangeSoundManagerState()
    {
        if (IsSoundOn)
        {
            _audioSource.volume = 0;
        }
        else
        {
            _audioSource.volume = 1;
        }

        IsSoundOn = !IsSoundOn;
    }
}
