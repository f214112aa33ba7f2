/*
 * Shared base for inventory pages: holds the cell list, prefab and container, maps entries to
 * cells by Position, and keeps selection exclusive. Subclasses build cells and render entries. A
 * click on a non-empty cell highlights only that cell and raises OnDescriptionRequested with its
 * index, so the controller can fill the description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PageUI : MonoBehaviour
{
    [SerializeField] protected RectTransform contentPanel;
    [SerializeField] protected List<CellUI> uiCells = new List<CellUI>();
    [SerializeField] protected CellUI cellPrefab;

    public abstract void InitializePageUI(int gridSize);
    public abstract void UpdateOneCell(Entry entry);
    public abstract void ResetDescription();
    public event Action<int> OnDescriptionRequested;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        // Selection and description are cleared before deactivating, so the page reopens with
        // nothing selected.
        ResetSelection();
        gameObject.SetActive(false);
    }

    public void UpdateCells(IEnumerable<Entry> entries)
    {
        // A null collection is ignored; each entry updates only its own cell.
        if (entries is null)
            return;

        foreach (Entry entry in entries)
            UpdateOneCell(entry);
    }

    protected void HandleCellSelection(CellUI cell)
    {
        int pos = uiCells.IndexOf(cell);
        if (pos == -1)
            return;

        // Clicks on empty cells change neither selection nor description.
        if (!cell.IsEmpty)
        {
            DeselectAllCells();
            uiCells[pos].Select();
            OnDescriptionRequested?.Invoke(pos);
        }
    }

    public void SelectCellByEntry(Entry entry)
    {
        // Adds a highlight without clearing other cells, so callers deselect first when only one
        // should show.
        uiCells[entry.Position].Select();
    }

    public void DeselectCellByEntry(int position)
    {
        uiCells[position].Deselect();
    }

    protected void ResetSelection()
    {
        ResetDescription();
        DeselectAllCells();
    }

    protected void DeselectAllCells()
    {
        foreach (CellUI cell in uiCells)
        {
            cell.Deselect();
        }
    }

    protected void HandleShowCellActions(CellUI item)
    {

    }
}
