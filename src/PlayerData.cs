/*
 * Keeps the level count and the current level number across scenes as a persistent singleton.
 * Later copies deactivate and destroy themselves, so the first instance's values remain.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;

    [SerializeField] private int countLevels;
    private int currentLevel;

    public int CountLevels { get => countLevels; }
    public int CurrentLevel { get => currentLevel; set => currentLevel = value; }

    private void Awake()
    {
        ManageSingleton();
    }

    private void ManageSingleton()
    {
        if (instance != null)
        {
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
