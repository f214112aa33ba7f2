/*
 * Drives the clues page of the inventory. Clue entries live in the shared game state list, and
 * each one is tied to a grid cell by its position. Adding a clue takes the lowest free cell.
 * Selection, dragging and swapping find entries by position and refresh single cells. Titles and
 * descriptions are read on demand from the loaded data file, and icons come from Resources.
 * Handlers are attached in Awake and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;

public class CluesController : PageController
{
    /// <summary>
    /// Requires the inherited page UI to be a CluesUI; otherwise the as-cast yields null.
    /// </summary>
    private CluesUI uiClues => uiPage as CluesUI;
    /// <summary>
    /// Refers to the live game state list, so additions and position changes here are what gets
    /// saved.
    /// </summary>
    private List<ClueEntry> data => Game.Instance.GameState.CluesData;


    private void Awake()
    {
        PrepareUI();
    }

    protected void PrepareUI()
    {
        uiClues.InitializePageUI(gridSize);
        uiClues.OnDescriptionRequested += HandleDesriptionRequest;
        uiClues.OnSwapItems += HandleSwapClues;
        uiClues.OnStartDragging += HandleDragging;
        uiClues.OnItemActionRequested += HandleItemActionRequest;
    }


    private void OnDestroy()
    {
        uiClues.OnDescriptionRequested -= HandleDesriptionRequest;
        uiClues.OnSwapItems -= HandleSwapClues;
        uiClues.OnStartDragging -= HandleDragging;
        uiClues.OnItemActionRequested -= HandleItemActionRequest;
    }


    protected override void UpdateUI()
    {
        uiClues.UpdateCells(data);
    }

    protected override void SelectFirstEntry()
    {
        ClueEntry nextFirstEntry = GetFirstEntry();
        if (nextFirstEntry != null && gridSize > 0)
        {
            uiClues.SelectCellByEntry(nextFirstEntry);
            var newClueInfo = GetClueInfo(nextFirstEntry.Key);
            uiClues.SetDescription(newClueInfo);
        }
        else
        {
            uiClues.ResetDescription();
        }
    }

    /// <summary>
    /// Returns the entry with the smallest position below gridSize, or null. Example: positions 4,
    /// 1 and 7 with gridSize 6 give the entry at 1; entries at or beyond gridSize are skipped.
    /// </summary>
    protected ClueEntry GetFirstEntry()
    {
        int minPos = gridSize;
        ClueEntry firstEntry = null;
        foreach (ClueEntry entry in data)
        {
            if (entry.Position < minPos)
            {
                minPos = entry.Position;
                firstEntry = entry;
            }
        }
        return firstEntry;
    }

    /// <summary>
    /// Returns the part of the quantity left unplaced: all of it when no cell is free, else 0. A
    /// new entry of quantity 1 is added even if the key is already present.
    /// </summary>
    public int AddClue(string key, int quantity)
    {
        int freePos = GetFreePosition();
        if (freePos < 0)
        {
            return quantity;
        }

        AddClueInFreeCell(freePos, key);
        return 0;
    }

    private ClueEntry AddClueInFreeCell(int freePos, string key)
    {
        ClueEntry newClue = new ClueEntry(freePos, 1, key);
        data.Add(newClue);
        return newClue;
    }

    /// <summary>
    /// Collects the occupied positions, then returns the lowest index from 0 to gridSize-1 not
    /// among them, or -1 when every cell is taken. Example: positions {0,1,3} with gridSize 5
    /// return 2.
    /// </summary>
    private int GetFreePosition()
    {
        HashSet<int> occupiedPositions = new HashSet<int>();
        foreach (ClueEntry clue in data)
        {
            occupiedPositions.Add(clue.Position);
        }
        for (int i = 0; i < gridSize; i++)
        {
            if (!occupiedPositions.Contains(i))
            {
                return i;
            }
        }

        return -1;
    }

    private void HandleItemActionRequest(int index)
    {
    }


    /// <summary>
    /// Shows a dragged icon for the clue in the source cell; an empty cell starts no drag image.
    /// </summary>
    private void HandleDragging(int index)
    {
        ClueEntry clue = GetEntryAtPos(index);
        if (clue == null)
        {
            return;
        }
        var curClueInfo = GetClueInfo(clue.Key);
        uiClues.CreateDraggedEvidence(curClueInfo.Sprite);
    }

    /// <summary>
    /// Moves the dragged clue into the target cell. If that cell held a clue, that clue moves back
    /// to the source; otherwise the source cell is cleared. Example: dragging from 2 onto an
    /// occupied 5 gives 2→5 and 5→2, with the moved clue selected and described.
    /// </summary>
    private void HandleSwapClues(int draggingClueIndex, int droppedOnClueIndex)
    {
        uiClues.DeselectCellByEntry(draggingClueIndex);

        // Both lookups run before any position changes; done afterwards, the target lookup would
        // find the dragged entry itself.
        ClueEntry dragging = GetEntryAtPos(draggingClueIndex);
        ClueEntry droppedOn = GetEntryAtPos(droppedOnClueIndex);

        dragging.ChangePosition(droppedOnClueIndex);
        uiClues.UpdateOneCell(dragging);
        uiClues.SelectCellByEntry(dragging);
        var info = GetClueInfo(dragging.Key);
        uiClues.SetDescription(info);
        if (droppedOn != null)
        {
            droppedOn.ChangePosition(draggingClueIndex);
            uiClues.UpdateOneCell(droppedOn);
        }
        else
        {
            uiClues.ResetOneCell(draggingClueIndex);
        }
    }

    /// <summary>
    /// A click on an empty cell clears the description panel instead of showing one.
    /// </summary>
    private void HandleDesriptionRequest(int entryPos)
    {
        ClueEntry clueEntry = GetEntryAtPos(entryPos);
        if (clueEntry != null)
        {
            var clueInfo = GetClueInfo(clueEntry.Key);
            uiClues.SetDescription(clueInfo);
        }
        else
        {
            uiClues.ResetDescription();
        }
    }


    /// <summary>
    /// Linear scan that returns the first entry at that position, or null when the cell is empty.
    /// </summary>
    protected ClueEntry GetEntryAtPos(int evidenceEntryPos)
    {
        foreach (ClueEntry entry in data)
        {
            if (entry.Position == evidenceEntryPos)
            {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new ClueInfo each call. The sprite is loaded from Resources/ClueIcons/&lt;key&gt;.
    /// Every data row is split on ';' and its column 0 is compared with &lt;key&gt;_title_rus and
    /// &lt;key&gt;_description_rus. Later matches overwrite earlier ones; with no match, Title and
    /// Description stay null.
    /// </summary>
    public ClueInfo GetClueInfo(string key)
    {
        ClueInfo newClueInfo = new ClueInfo();
        newClueInfo.Key = key;

        newClueInfo.Sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("ClueIcons/" + key);

        for (int i = 0; i < Game.Instance.DataFileCSV.Length; i++)
        {
            var buffer = Game.Instance.DataFileCSV[i].Split(';');
            if (buffer[0] == key + "_title_rus")
            {
                newClueInfo.Title = buffer[1];
            }
            if (buffer[0] == key + "_description_rus")
            {
                newClueInfo.Description = buffer[1];
            }
        }
        return newClueInfo;
    }
}
