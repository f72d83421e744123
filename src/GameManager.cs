/*
 * Tracks the stars collected in the level and drives pause, restart and navigation. Scene changes
 * during play close the curtains through UIManager, wait 1.5 seconds, write
 * SceneData.PreviousScene and then load. Result-menu actions load at once. Pausing works through
 * Time.timeScale and the music volume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private bool isGameOnPause;
    private Lolipop _lolipop;
    private UIManager _uiManager;

    private int numberStars;

    [SerializeField] private GameObject fireworks;
    public bool IsGameOnPause { get => isGameOnPause; set => isGameOnPause = value; }
    public int NumberStars { get => numberStars; }

    private void Awake()
    {
        isGameOnPause = false;

        _uiManager = FindObjectOfType<UIManager>();
        _lolipop = FindObjectOfType<Lolipop>();
    }

    public void AddStar()
    {
        // The count rises before UIManager is told, so Lolipop reads the new total right after
        // calling AddStar.
        numberStars++;
        _uiManager.AddStar();
    }

    public int GetNumberStars()
    {
        return numberStars;
    }

    public void RestartLevel()
    {
        StartCoroutine(WaitForLoadScene(SceneManager.GetActiveScene().buildIndex));
    }

    public void LoadLevelsMenu()
    {
        // WaitForSeconds uses scaled time, so with timeScale still at 0 the loading coroutine
        // would never finish.
        ResumeGame();

        // This switches to the menu track but leaves it paused; LevelsMenu unpauses it on Awake.
        BackgroundMusicManager.instance.StartPlayMenuMusic();
        BackgroundMusicManager.instance.PauseMusic();

        StartCoroutine(WaitForLoadScene("LevelsMenu"));
    }

    private IEnumerator WaitForLoadScene(int sceneIndex)
    {
        _uiManager.CloseCurtains();
        yield return new WaitForSeconds(1.5f);

        SceneData.instance.PreviousScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneIndex);
    }

    private IEnumerator WaitForLoadScene(string sceneName)
    {
        _uiManager.CloseCurtains();
        yield return new WaitForSeconds(1.5f);

        SceneData.instance.PreviousScene = sceneName;
        SceneManager.LoadScene(sceneName);
    }

    public void PauseGame()
    {
        // At timeScale 0, physics and scaled-time waits stop, and the music is muted by volume
        // rather than paused.
        Time.timeScale = 0;
        BackgroundMusicManager.instance.MuteMusicManager();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;

        // Volume comes back only if the player left music on.
        if (BackgroundMusicManager.instance.IsMusicOn)
        {
            BackgroundMusicManager.instance.UnMuteMusicManager();
        }
    }

    public void TurnOnGravityLolipop()
    {
        _lolipop.TurnOnGravity();
    }

    public void TurnOnResultMenu()
    {
        StartCoroutine(WaitForResultMenu());
    }

    private IEnumerator WaitForResultMenu()
    {
        _uiManager.CloseCurtains();
        yield return new WaitForSeconds(1.5f);

        SceneData.instance.PreviousScene = SceneManager.GetActiveScene().name;
        _uiManager.ShowResultMenu();
    }

    public void RestartLevelInResultMenu()
    {
        // This loads at once without curtains, because WaitForResultMenu already closed them
        // before showing the result menu.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadLevelsMenuInResultMenu()
    {
        BackgroundMusicManager.instance.StartPlayMenuMusic();
        BackgroundMusicManager.instance.PauseMusic();

        SceneManager.LoadScene("LevelsMenu");
    }

    public void NextLevelInResultMenu()
    {
        // Assumes level build indexes are consecutive; CurrentLevel follows the level loaded, so at
        // the last level this falls back to the levels menu.
        if (PlayerData.instance.CurrentLevel < PlayerData.instance.CountLevels)
        {
            // With CountLevels 10, level 9 advances to 10 and loads the next build index; at level
            // 10 the levels menu loads instead.
            PlayerData.instance.CurrentLevel++;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            LoadLevelsMenuInResultMenu();
        }
    }
}
