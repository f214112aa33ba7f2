/*
 * Clue grid cell that adds a quantity badge and turns drag begin, drop and drag end into events
 * that pass the cell itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClueCellUI : CellUI, IBeginDragHandler, IEndDragHandler, IDropHandler, IDragHandler
{
    [SerializeField] private Image quantityBackground;
    [SerializeField] private TextMeshProUGUI quantityText;
    public event Action<ClueCellUI> OnCellDroppedOn, OnClueBeginDrag, OnClueEndDrag;

    public void SetData(Sprite sprite, int quantity, bool isStackble)
    {
        SetData(sprite);
        // The badge is shown only for stackable clues; e.g. a stackable clue with quantity 4 shows
        // 4.
        if (isStackble)
        {
            quantityBackground.gameObject.SetActive(true);
            quantityText.text = Convert.ToString(quantity);
        }
        else
            quantityBackground.gameObject.SetActive(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag that starts on an empty cell raises nothing.
        if (!IsEmpty)
            OnClueBeginDrag?.Invoke(this);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnClueEndDrag?.Invoke(this);
    }

    public void OnDrop(PointerEventData eventData)
    {
        OnCellDroppedOn?.Invoke(this);
    }

    /// <summary>
    /// Left empty; implementing IDragHandler is what lets the event system treat this cell as the
    /// drag target, so begin and end drag reach it.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }
}
