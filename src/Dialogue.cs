/*
 * Plain data for one parsed dialogue: spoken lines, answer choices with the dialogue number each
 * leads to, the number stored when it ends, and an optional clue to grant. GetDialogueInfoByKey
 * fills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialogue
{
    public string key;
    public string characterKey;
    public int numberDialogue;
    public List<DialogueLine> dialogueLines = new List<DialogueLine>();
    public List<Answer> answers = new List<Answer>();
    public int nextDialogueKey;
    public List<int> dossierItemNumbers = new List<int>();
    public string newClueID;
    public bool hasAnswers;
}

public class DialogueLine
{
    public string characterName;
    public string text;

    public DialogueLine(string characterName, string text)
    {
        this.characterName = characterName;
        this.text = text;
    }
}

public class Answer
{
    public string text;
    public int nextDialogueKey;

    public Answer(string text, int nextDialogueKey)
    {
        this.text = text;
        this.nextDialogueKey = nextDialogueKey;
    }
}
