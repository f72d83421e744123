/*
 * On Awake, unpauses the music left paused on the way back from a level. The exit button returns
 * to the boxes menu. A level button stores the chosen number and loads the matching scene, so
 * LevelClick(3) loads "Level 3".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsMenu : MonoBehaviour
{
    private void Awake()
    {
        BackgroundMusicManager.instance.UnPauseMusic();
    }

    public void ExitButtonClick()
    {
        SoundEffectManager.instance.PlayTapSound();

        SceneManager.LoadScene("BoxesMenu");
    }

    public void LevelClick(int value)
    {    
        PlayerData.instance.CurrentLevel = value;

        SoundEffectManager.instance.PlayTapSound();

        SceneData.instance.PreviousScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(string.Format("Level {0}", value));
    }
}
