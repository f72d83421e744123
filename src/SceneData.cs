/*
 * Keeps one SceneData object alive across scene loads to carry the name of the previously open
 * scene, which level UI reads to pick its opening animation.
 */
using UnityEngine;

public class SceneData : MonoBehaviour
{
    public static SceneData instance;

    /// <summary>
    /// Starts as "LevelsMenu" until something assigns another name.
    /// </summary>
    private string previousScene = "LevelsMenu";

    public string PreviousScene { get => previousScene; set => previousScene = value; }


    private void Awake()
    {
        ManageSingleton();
    }

    private void ManageSingleton()
    {
        if (instance != null)
        {
            // A second copy is deactivated first because Destroy only takes effect at the end of
            // the frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
