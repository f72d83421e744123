/*
 * Marks a rope link; Cutter skips links whose UncutLink is set, and pointer entry does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Link : MonoBehaviour, IPointerEnterHandler
{
    private bool uncutLink;

    public bool UncutLink { get => uncutLink; set => uncutLink = value; }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

}
