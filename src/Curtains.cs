/*
 * Relays curtain calls to the UIManager found at Awake, invoking either its TurnOnGravityAndMusic
 * or its TurnOnGravityGameManager.
 */
using UnityEngine;

public class Curtains : MonoBehaviour
{
    private UIManager _uiManager;

    private void Awake()
    {
        _uiManager = FindObjectOfType<UIManager>();
    }

    public void UnpackingScene()
    {        
        _uiManager.TurnOnGravityAndMusic();
    }

    public void OpenNextLevel()
    {
        _uiManager.TurnOnGravityGameManager();
    }
}
