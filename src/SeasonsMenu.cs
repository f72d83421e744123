/*
 * Season-selection menu handlers; the exit button loads the scene named "MainMenu".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SeasonsMenu : MonoBehaviour
{
    public void SeasonButtonClick(int number)
    {
    }

    public void ExitButtonClick()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
