/*
 * Runs one conversation at a time. StartDialogue parses a key's rows from the data file, opens the
 * UI and shows the first line. Each click advances one line, and after the last line either the
 * answer buttons appear or the dialogue ends. An answer stores its target number for the character
 * and restarts with the new key. Ending grants any clue, stores the next number, reactivates the
 * character and hides the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogueController : MonoBehaviour
{
    /// <summary>
    /// Read by Character and InputManager to refuse new conversations and the inventory key while a
    /// dialogue is shown.
    /// </summary>
    public bool IsDialogueOpen;

    [SerializeField] DialogueUI dialogueUI;


    /// <summary>
    /// Per-character dialogue numbers in the shared game state, keyed by character key; the number
    /// picks which dialogue_&lt;key&gt;_&lt;n&gt; opens next.
    /// </summary>
    private Dictionary<string, int> characterDialogueNumber => Game.Instance.GameState.CharacterDialogueNumber;
    private CluesController cluesController => GameScene.Instance.CluesController;
    private Character currentCharacter;
    private Dialogue currentDialogue;
    /// <summary>
    /// Index of the next line to show; -1 means the lines are exhausted, so further clicks are
    /// ignored.
    /// </summary>
    private int currentDialogueLineNumber;

    private void Awake()
    {
        if (dialogueUI == null)
        {
            Debug.LogError("DialogueUI is not assigned in the inspector.");
        }

        dialogueUI.OnNextDialogueLineRequested += HandleNextDialogueLineRequested;
        dialogueUI.OnAnswerButtonClicked += HandleAnswerButtonClicked;
        dialogueUI.OnClosingButtonClicked += EndDialogue;
    }

    private void Start()
    {
        IsDialogueOpen = false;
        dialogueUI.HideUI();
    }

    private void OnDestroy()
    {
        dialogueUI.OnNextDialogueLineRequested -= HandleNextDialogueLineRequested;
        dialogueUI.OnAnswerButtonClicked -= HandleAnswerButtonClicked;
        dialogueUI.OnClosingButtonClicked -= EndDialogue;
    }

    public bool StartDialogue(Character character, string dialogueKey)
    {
        currentDialogue = GetDialogueInfoByKey(dialogueKey);
        if (currentDialogue == null)
        {
            return false;
        }

        IsDialogueOpen = true;
        currentCharacter = character;
        currentDialogueLineNumber = 0;
        dialogueUI.ShowUI();
        // Portrait comes from Resources/DialogueIcons/<character key>; a missing sprite leaves the
        // image empty.
        var characterImage = Resources.Load<Sprite>("DialogueIcons/" + character.Key);
        dialogueUI.SetCharacterImage(characterImage);
        HandleNextDialogueLineRequested();
        return true;
    }

    public void HandleNextDialogueLineRequested()
    {
        if (currentDialogue == null || currentDialogueLineNumber < 0)
        {
            return;
        }

        if (currentDialogueLineNumber < currentDialogue.dialogueLines.Count)
        {
            ShowNextDialogueLine();
        }
        else if (currentDialogueLineNumber == currentDialogue.dialogueLines.Count)
        {
            if (currentDialogue.hasAnswers)
            {
                ShowAnswers();
            }
            else
            {
                EndDialogue();
            }

            // Set last, so clicks do nothing while answers are shown; it also overwrites the 0 set
            // by EndDialogue, and StartDialogue resets it.
            currentDialogueLineNumber = -1;
        }
    }


    private void ShowNextDialogueLine()
    {
        DialogueLine curLine = currentDialogue.dialogueLines[currentDialogueLineNumber];
        // Hides the buttons and shows the text panel, because a restart after an answer comes from
        // the button view.
        dialogueUI.HideButtons();
        dialogueUI.ShowDialoguePanel();
        dialogueUI.ShowNextLine(curLine.characterName, curLine.text);
        currentDialogueLineNumber++;
    }

    private void ShowAnswers()
    {
        dialogueUI.HideDialoguePanel();
        dialogueUI.ShowButtons();
        dialogueUI.SetButtonsText(currentDialogue.answers);
    }

    /// <summary>
    /// Also bound to the close button, so it can run before all lines were shown; the clue and next
    /// number are applied anyway. The number becomes nextDialogueKey, which stays 0 when the data
    /// has no nextDialogue row.
    /// </summary>
    private void EndDialogue()
    {
        // A null or empty clue id grants nothing.
        if(currentDialogue.newClueID != null && currentDialogue.newClueID != "")
        cluesController.AddClue(currentDialogue.newClueID, 1);
        characterDialogueNumber[currentCharacter.Key] = currentDialogue.nextDialogueKey;

        currentDialogue = null;
        currentDialogueLineNumber = 0;
        currentCharacter.gameObject.SetActive(true);
        HideDialogueUI();
    }

    private void HideDialogueUI()
    {
        dialogueUI.HideUI();
        IsDialogueOpen = false;
    }

    /// <summary>
    /// The chosen answer sets the character's number directly and restarts; the current dialogue's
    /// nextDialogueKey and clue are not applied on this path.
    /// </summary>
    private void HandleAnswerButtonClicked(int selectedButtonIndex)
    {
        if (selectedButtonIndex < 0 || selectedButtonIndex >= currentDialogue.answers.Count)
        {
            Debug.LogError($"Invalid answer button index: {selectedButtonIndex}");
            return;
        }

        var curAnswer = currentDialogue.answers[selectedButtonIndex];
        characterDialogueNumber[currentCharacter.Key] = curAnswer.nextDialogueKey;
        string dialogueKey = $"dialogue_{currentCharacter.Key}_{characterDialogueNumber[currentCharacter.Key]}";
       
        StartDialogue(currentCharacter, dialogueKey);
    }

    /// <summary>
    /// Expects keys of form dialogue_&lt;character&gt;_&lt;number&gt;; a non-numeric number becomes
    /// 0. Each data row is split on ';'. Rows whose first column contains the key plus '_' are
    /// sorted by suffix. Rows containing answer_&lt;character&gt;_&lt;number&gt;_ become answers,
    /// with column 2 as the target. Returns null when no line and no answer was found.
    /// </summary>
    public Dialogue GetDialogueInfoByKey(string dialogueKey)
    {
        Dialogue dialogueInfo = new Dialogue();
        dialogueInfo.key = dialogueKey;
        var dialogues = Game.Instance.DataFileCSV;
        string[] infoParts = dialogueKey.Split('_');
        dialogueInfo.characterKey = infoParts[1];
        dialogueInfo.numberDialogue = int.TryParse(infoParts[2], out int number) ? number : 0;


        foreach (string dialogue in dialogues)
        {
            var dialogueLine = dialogue.Split(';');
            // The trailing '_' keeps dialogue_x_1 from matching rows of dialogue_x_10. Example:
            // "dialogue_x_1_3_player" splits into 5 parts, and part 4 "player" makes a player
            // line.
            if (dialogueLine[0].Contains(dialogueInfo.key + "_"))
            {
                var components = dialogueLine[0].Split('_');

                // A 5-part key ending in player uses a fixed speaker name. One ending in the
                // character key uses the dossier name, which is null without a _name_rus row.
                if (components.Length == 5 && components[4] == "player")
                {
                    dialogueInfo.dialogueLines.Add(new DialogueLine("Дэн", dialogueLine[1].Trim()));
                }
                else if (components.Length == 5 && components[4] == dialogueInfo.characterKey)
                {
                    var charKey = components[1];
                    var charName = GameScene.Instance.DossierController.GetSuspectName(charKey);
                    dialogueInfo.dialogueLines.Add(new DialogueLine(charName, dialogueLine[1].Trim()));
                }
                else if (dialogueLine[0].Contains("paragraph"))
                {
                    var suspectEntry = GameScene.Instance.DossierController.GetSuspectEntryByKey(dialogueInfo.characterKey);
                    UpdateSuspectEntryFlags(dialogueLine[1].Trim(), suspectEntry);
                }
                else if (dialogueLine[0].Contains("nextDialogue"))
                {
                    // int.Parse throws if this column is not an integer.
                    dialogueInfo.nextDialogueKey = int.Parse(dialogueLine[1]);
                }
                else if (dialogueLine[0].Contains("newClue"))
                {
                    dialogueInfo.newClueID = dialogueLine[1].Trim();
                }
            }
            // Checked for every row, apart from the match above; answers keep row order, which is
            // the order of the buttons.
            if (dialogueLine[0].Contains($"answer_{dialogueInfo.characterKey}_{dialogueInfo.numberDialogue}_"))
            {
                var textAnswer = dialogueLine[1];
                var goToDialogue = Convert.ToInt32(dialogueLine[2]);
                dialogueInfo.answers.Add(new Answer(textAnswer, goToDialogue));
            }
        }
        dialogueInfo.hasAnswers = dialogueInfo.answers.Count > 0;
        if (dialogueInfo.dialogueLines.Count == 0 && !dialogueInfo.hasAnswers)
        {
            return null;
        }
        return dialogueInfo;
    }

    /// <summary>
    /// Each recognised flag reveals one dossier field read by GetSuspectInfo; an unknown value only
    /// logs a warning.
    /// </summary>
    private void UpdateSuspectEntryFlags(string flag, SuspectEntry suspectEntry)
    {
        if (suspectEntry == null)
        {
            return;
        }

        switch (flag)
        {
            case "name": suspectEntry.IsName = true; break;
            case "age": suspectEntry.IsAge = true; break;
            case "occupation": suspectEntry.IsOccupation = true; break;
            case "likePizza": suspectEntry.IsLikePizza = true; break;
            case "dislikePizza": suspectEntry.IsDislikePizza = true; break;
            case "allergy": suspectEntry.IsAllergy = true; break;
            case "hobbies": suspectEntry.IsHobbies = true; break;
            case "characteristic": suspectEntry.IsCharacteristic = true; break;
            case "testimony": suspectEntry.IsTestimony = true; break;
            default: Debug.LogWarning($"Unhandled flag: {flag}"); break;
        }
    }
}
