/*
 * Logs a message and loads the LevelsMenu scene when a pointer is released over this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class BoxButton : MonoBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("sfsg");
        SceneManager.LoadScene("LevelsMenu");
    }
}
