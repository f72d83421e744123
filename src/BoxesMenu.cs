/*
 * Button handlers for the boxes screen: each plays the tap sound, then loads either the main menu
 * or the levels menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BoxesMenu : MonoBehaviour
{
    public void ExitButtonClick()
    {
        SoundEffectManager.instance.PlayTapSound();

        SceneManager.LoadScene("MainMenu");
    }

    public void BoxClick()
    {
        SoundEffectManager.instance.PlayTapSound();

        SceneManager.LoadScene("LevelsMenu");
    }
}
