/*
 * Base grid cell: shows a sprite or stays empty, uses an enabled border as its selection
 * highlight, and reports left and right clicks to its page.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class CellUI : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] protected Image image;
    [SerializeField] protected Image borderImage;
    /// <summary>
    /// True while no sprite is shown; pages ignore clicks and drags on empty cells.
    /// </summary>
    public bool IsEmpty { get; private set; }
    public event Action<CellUI> OnCellClicked, OnRightMouseBtnClick;

    protected void Awake()
    {
        // Every cell starts empty and unhighlighted, whatever the prefab held.
        ResetData();
        Deselect();
    }

    public virtual void Select()
    {
        borderImage.enabled = true;
    }

    public virtual void Deselect()
    {
        borderImage.enabled = false;
    }

    public virtual void SetData(Sprite sprite)
    {
        image.gameObject.SetActive(true);
        image.sprite = sprite;
        image.preserveAspect = true;
        IsEmpty = false;
    }

    public virtual void ResetData()
    {
        image.gameObject.SetActive(false);
        IsEmpty = true;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // Left and right clicks go to separate events; a middle click raises nothing.
        if (eventData.button is PointerEventData.InputButton.Right)
            OnRightMouseBtnClick?.Invoke(this);
        else if (eventData.button is PointerEventData.InputButton.Left)
            OnCellClicked?.Invoke(this);
    }

}
