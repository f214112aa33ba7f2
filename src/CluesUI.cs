/*
 * Clue tab page: builds the clue grid, shows each clue's sprite and fills a description panel for
 * the selected clue. A drag stores the source index and raises OnStartDragging; a drop on a cell
 * raises OnSwapItems with source and target; drag end or hiding clears the drag state and hides
 * the mouse follower. Clue data comes from the scene's CluesController.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CluesUI : PageUI
{
    [SerializeField] private Image selectedClueImage;
    [SerializeField] private TextMeshProUGUI selectedClueTitle;
    [SerializeField] private TextMeshProUGUI selectedClueDesription;
    [SerializeField] private UIMouseFollower mouseFollower;

    /// <summary>
    /// Index of the cell being dragged, or -1 while no drag is active; drops are ignored while it
    /// is -1.
    /// </summary>
    private int currentlyDraggedClueIndex = -1;
    private CluesController cluesController => GameScene.Instance.CluesController;

    public event Action<int> OnStartDragging, OnItemActionRequested;
    public event Action<int, int> OnSwapItems;

    private void Start()
    {
        // The follower stays hidden until a drag shows it through CreateDraggedEvidence.
        mouseFollower.Toggle(false);
    }

    /// <summary>
    /// Appends gridSize new cells to any already in uiCells; cellPrefab must be a ClueCellUI.
    /// </summary>
    public override void InitializePageUI(int gridSize)
    {
        for (int i = 0; i < gridSize; i++)
        {
            ClueCellUI cell = Instantiate(cellPrefab as ClueCellUI, contentPanel);
            uiCells.Add(cell);
        }
    }

    private void OnEnable()
    {
        // Only cells present in uiCells when the page is enabled get handlers, so cells added
        // while it is active are wired on the next enable.
        foreach (CellUI cell in uiCells)
        {
            if (cell is not ClueCellUI clueCell)
                continue;

            clueCell.OnCellClicked += HandleCellSelection;
            clueCell.OnClueBeginDrag += HandleBeginDrag;
            clueCell.OnCellDroppedOn += HandleSwap;
            clueCell.OnClueEndDrag += HandleEndDrag;

            clueCell.OnRightMouseBtnClick += HandleShowCellActions;
        }
    }

    private void OnDisable()
    {
        foreach (CellUI cell in uiCells)
        {
            if (cell is not ClueCellUI clueCell)
                continue;

            clueCell.OnCellClicked -= HandleCellSelection;
            clueCell.OnClueBeginDrag -= HandleBeginDrag;
            clueCell.OnCellDroppedOn -= HandleSwap;
            clueCell.OnClueEndDrag -= HandleEndDrag;

            clueCell.OnRightMouseBtnClick -= HandleShowCellActions;
        }
    }

    public override void UpdateOneCell(Entry entry)
    {
        // Positions past the grid are dropped without any change.
        if (entry.Position >= uiCells.Count)
            return;

        if (entry is ClueEntry clueEntry && uiCells[entry.Position] is ClueCellUI clueCell)
        {
            ClueInfo clueInfo = cluesController.GetClueInfo(clueEntry.Key);
            // A cell shows its clue only with a sprite and a non-zero quantity; quantity 0 clears
            // the cell. Only the sprite is set here, and the quantity badge is not touched.
            if (clueInfo.Sprite != null && clueEntry.Quantity != 0)
            {
                clueCell.SetData(clueInfo.Sprite);
                return;
            }

            clueCell.ResetData();
        }
    }
    
    public void ResetOneCell(int cellPos)
    {
        uiCells[cellPos].ResetData();
    }

    private void HandleBeginDrag(ClueCellUI clueCell)
    {
        int indexOfClue = uiCells.IndexOf(clueCell);
        // Index -1 means the cell is not part of this page's grid.
        if (indexOfClue == -1 || clueCell.IsEmpty)
            return;

        currentlyDraggedClueIndex = indexOfClue;
        // Beginning a drag also selects the cell, so its description shows while dragging.
        HandleCellSelection(clueCell);
        // Listeners receive the source index; the follower only appears once CreateDraggedEvidence
        // is called.
        OnStartDragging?.Invoke(indexOfClue);
    }

    public void CreateDraggedEvidence(Sprite sprite, int quantity, bool isStackble)
    {
        mouseFollower.Toggle(true);
        mouseFollower.SetData(sprite, quantity, isStackble);
    }

    public void CreateDraggedEvidence(Sprite sprite)
    {
        mouseFollower.Toggle(true);
        mouseFollower.SetData(sprite);
    }

    private void HandleEndDrag(ClueCellUI clueCell)
    {
        // An end of drag with no recorded source changes nothing.
        if (currentlyDraggedClueIndex < 0 || currentlyDraggedClueIndex >= uiCells.Count)
            return;

        ResetDraggedClue();
    }

    private void ResetDraggedClue()
    {
        mouseFollower.Toggle(false);
        currentlyDraggedClueIndex = -1;
    }

    private void HandleSwap(ClueCellUI clueCell)
    {
        int indexOfClue = uiCells.IndexOf(clueCell);
        // The event system delivers the drop before the end of the drag, so the source index is
        // still set here. Dropping on the source cell raises a swap with both indices equal, e.g.
        // (2, 2).
        if (indexOfClue == -1 || currentlyDraggedClueIndex == -1)
            return;

        OnSwapItems?.Invoke(currentlyDraggedClueIndex, indexOfClue);
    }

    public override void Hide()
    {
        // Clearing the drag first keeps the follower from staying visible if the page closes
        // mid-drag; selection and description are then reset as in the base Hide.
        ResetDraggedClue();
        ResetSelection();
        gameObject.SetActive(false);
    }

    public override void ResetDescription()
    {
        // Hides the image and blanks both texts while nothing is selected.
        selectedClueImage.gameObject.SetActive(false);
        selectedClueTitle.text = "";
        selectedClueDesription.text = "";
    }

    public void SetDescription(ClueInfo clue)
    {
        selectedClueImage.gameObject.SetActive(true);
        selectedClueImage.sprite = clue.Sprite;
        selectedClueImage.preserveAspect = true;
        selectedClueTitle.text = clue.Title;
        selectedClueDesription.text = clue.Description;
    }
}
