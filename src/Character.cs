/*
 * Lets a scene character open its current dialogue. On first contact it registers the character as
 * a suspect. It then builds a dialogue key from the character's stored number and hides the
 * character while the dialogue is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour
{
    [SerializeField] private string key;

    private Dictionary<string, int> characterDialogueNumber => Game.Instance.GameState.CharacterDialogueNumber;
    private DialogueController dialogueController => GameScene.Instance.DialogueController;


    public string Key => key;

    public void SpeakTo()
    {
        // Returns early while a dialogue is shown, so a second character cannot replace the
        // current one.
        if (dialogueController.IsDialogueOpen)
        {
            return;
        }

        // First contact stores number 0 and adds a dossier entry; AddSuspect also ignores a key it
        // already holds.
        if (!characterDialogueNumber.ContainsKey(key))
        {
            characterDialogueNumber[key] = 0;
            GameScene.Instance.DossierController.AddSuspect(key);
        }

        // Example: key "baker" with number 2 gives "dialogue_baker_2". The key must contain no
        // '_', since the parser splits on '_' and reads the character from part 1.
        string dialogueKey = $"dialogue_{key}_{characterDialogueNumber[key]}";
        bool dialogueExists = dialogueController.StartDialogue(this, dialogueKey);
        if (!dialogueExists)
        {
            return;
        }

        // Hidden only when a dialogue actually opened; EndDialogue reactivates it.
        gameObject.SetActive(false);
    }
}
