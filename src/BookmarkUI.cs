/*
 * Tab bookmark that raises OnBookmarkClicked on any pointer click, whichever button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class BookmarkUI : MonoBehaviour, IPointerClickHandler
{
    public event Action OnBookmarkClicked;
    public void OnPointerClick(PointerEventData eventData)
    {
        OnBookmarkClicked?.Invoke();
    }
}
