/*
 * Drives the dossier page. Suspects are appended to the shared game state list in the order they
 * are met, and each entry's position equals its index. The page shows what has been revealed about
 * the selected suspect. Text comes from <key>_<field>_rus rows in the data file, filled only when
 * the entry's matching flag is set, so unrevealed fields stay null. Other controllers use it to
 * register suspects, find entries and resolve speaker names.
 */
using System;
using System.Collections.Generic;

public class DossierController : PageController
{
    private DossierUI uiDossier => uiPage as DossierUI;

    /// <summary>
    /// Live game state list, so suspects added here are saved with the game.
    /// </summary>
    private List<SuspectEntry> data => Game.Instance.GameState.DossierData;

    private void Awake()
    {
        PrepareUI();
    }

    protected void PrepareUI()
    {
        uiDossier.InitializePageUI(gridSize);
        uiDossier.OnDescriptionRequested += HandleDesriptionRequest;
    }

    private void OnDestroy()
    {
        uiDossier.OnDescriptionRequested -= HandleDesriptionRequest;
    }

    protected override void UpdateUI()
    {
        uiDossier.UpdateCells(data);
    }

    protected override void SelectFirstEntry()
    {
        SuspectEntry nextFirstEntry = GetFirstEntry();
        if (nextFirstEntry != null && gridSize > 0)
        {
            uiDossier.SelectCellByEntry(nextFirstEntry);
            var newSuspectInfo = GetSuspectInfo(nextFirstEntry);
            uiDossier.SetDescription(newSuspectInfo);
        }
        else
        {
            uiDossier.ResetDescription();
        }
    }

    /// <summary>
    /// Takes the first list item, since positions here equal list indices, unlike the clues page.
    /// </summary>
    protected SuspectEntry GetFirstEntry()
    {
        if (data.Count > 0)
        {
            return data[0];
        }

        return null;
    }


    private void HandleDesriptionRequest(int entryPos)
    {
        SuspectEntry suspectEntry = GetEntryAtPos(entryPos);
        if (suspectEntry != null)
        {
            var suspectInfo = GetSuspectInfo(suspectEntry);
            uiDossier.SetDescription(suspectInfo);
        }
        else
        {
            uiDossier.ResetDescription();
        }
    }


    /// <summary>
    /// Treats the position as a list index, which matches because AddSuspect assigns data.Count on
    /// insertion and entries are not moved here.
    /// </summary>
    private SuspectEntry GetEntryAtPos(int suspectEntryPos)
    {
        if (suspectEntryPos >= data.Count)
        {
            return null;
        }

        return data[suspectEntryPos];
    }

    /// <summary>
    /// Ignores a key already present, so meeting a character again adds nothing. Example: with two
    /// suspects, a new key gets position 2.
    /// </summary>
    public void AddSuspect(string key)
    {
        for(int i = 0; i < data.Count; i++)
        {
            if(data[i].Key == key)
            {
                return;
            }
        }
        SuspectEntry newSuspect = new SuspectEntry(data.Count, key);
        data.Add(newSuspect);
    }



    /// <summary>
    /// The loop starts at index 1, so row 0 of the data file is never searched. Returns column 1 of
    /// the first &lt;key&gt;_name_rus row, or null.
    /// </summary>
    public string GetSuspectName(string key)
    {
        for (int i = 1; i < Game.Instance.DataFileCSV.Length; i++)
        {
            var buffer = Game.Instance.DataFileCSV[i].Split(';');
            if (buffer[0] == key + "_name_rus")
            {
                return buffer[1];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null for a character not yet met, which UpdateSuspectEntryFlags then skips.
    /// </summary>
    public SuspectEntry GetSuspectEntryByKey(string key)
    {
        foreach (var entry in data)
        {
            if (entry.Key == key)
            {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new SuspectInfo each call, with the sprite from Resources/SuspectIcons/&lt;key&gt;.
    /// Each revealed field copies column 1 of its row. Example: with only IsName and IsAge set,
    /// Occupation and the rest stay null.
    /// </summary>
    public SuspectInfo GetSuspectInfo(SuspectEntry suspectEntry)
    {
        SuspectInfo newSuspectInfo = new SuspectInfo();
        newSuspectInfo.Key = suspectEntry.Key;

        newSuspectInfo.Sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("SuspectIcons/" + suspectEntry.Key);

        for (int i = 0; i < Game.Instance.DataFileCSV.Length; i++)
        {
            var buffer = Game.Instance.DataFileCSV[i].Split(';');
            if (buffer[0] == suspectEntry.Key + "_name_rus" && suspectEntry.IsName)
            {
                newSuspectInfo.Name = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_age_rus" && suspectEntry.IsAge)
            {
                newSuspectInfo.Age = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_occupation_rus" && suspectEntry.IsOccupation)
            {
                newSuspectInfo.Occupation = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_likePizza_rus" && suspectEntry.IsLikePizza)
            {
                newSuspectInfo.LikePizza = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_dislikePizza_rus" && suspectEntry.IsDislikePizza)
            {
                newSuspectInfo.DislikePizza = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_allergy_rus" && suspectEntry.IsAllergy)
            {
                newSuspectInfo.Allergy = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_hobbies_rus" && suspectEntry.IsHobbies)
            {
                newSuspectInfo.Hobbies = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_characteristic_rus" && suspectEntry.IsCharacteristic)
            {
                newSuspectInfo.Characteristic = buffer[1];
            }
            if (buffer[0] == suspectEntry.Key + "_testimony_rus" && suspectEntry.IsTestimony)
            {
                newSuspectInfo.Testimony = buffer[1];
            }
        }
        return newSuspectInfo;
    }
}
