/*
 * Serializable save data: clue and dossier entry lists plus per-character dialogue numbers.
 * JsonUtility cannot store the dictionary, so Game copies it to and from the parallel key and
 * value lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameState
{
    public List<ClueEntry> CluesData;
    public List<SuspectEntry> DossierData;
    public List<string> FoundClues;

    public List<string> CharacterDialogueNumberKeys;
    public List<int> CharacterDialogueNumberValues;
    [NonSerialized] public Dictionary<string, int> CharacterDialogueNumber; //ключ - имя персонажа, значение - номер диалога для него
    

    public GameState()
    {
        CluesData = new List<ClueEntry>();
        DossierData = new List<SuspectEntry>();
        FoundClues = new List<string>();
        CharacterDialogueNumberKeys = new List<string>();
        CharacterDialogueNumberValues = new List<int>();
        CharacterDialogueNumber = new Dictionary<string, int>();
    }
}
