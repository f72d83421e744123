using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tap sound plays before loading, surviving via the persistent manager.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public void PlayButtonClick()
    {
        SoundEffectManager.instance.PlayTapSound();

        SceneManager.LoadScene("BoxesMenu");
    }

    public void SettingsButtonClick()
    {
        SoundEffectManager.instance.PlayTapSound();

        SceneManager.LoadScene("Settings");
    }

    public void ExitButtonClick()
    {
        SoundEffectManager.instance.PlayTapSound();

        // Has no effect in the editor.
        Application.Quit();
    }

}
