/*
 * View for the dialogue window: speaker portrait, speaker name, line text and a set of answer
 * buttons. Its public click methods raise events that DialogueController subscribes to; the answer
 * click passes the button's index.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueUI : MonoBehaviour
{
    [SerializeField] private Image characterImage;

    [SerializeField] private GameObject dialoguePanel;

    [SerializeField] private GameObject buttonsParent;
    [SerializeField] private List<Button> buttons;
    [SerializeField] private List<TextMeshProUGUI> buttonsTMP;

    [SerializeField] private TextMeshProUGUI characterNameTextArea;
    [SerializeField] private TextMeshProUGUI dialogueLineTextArea;

    public Action OnNextDialogueLineRequested;
    public Action<int> OnAnswerButtonClicked;
    public Action OnClosingButtonClicked;

    /// <summary>
    /// Showing clears the previous portrait, name, line and button texts and hides the buttons, so
    /// nothing from an earlier dialogue remains.
    /// </summary>
    public void ShowUI()
    {
        gameObject.SetActive(true);
        ResetAll();
        HideButtons();
    }

    public void HideUI() => gameObject.SetActive(false);

    public void OnDialogueAreaClicked()
    {
        OnNextDialogueLineRequested?.Invoke();
    }

    public void ShowNextLine(string charName, string text)
    {
        characterNameTextArea.text = charName;
        dialogueLineTextArea.text = text;
    }

    public void ShowButtons()
    {
        buttonsParent.SetActive(true);
    }

    public void HideButtons()
    {
        buttonsParent.SetActive(false);
    }

    public void ShowDialoguePanel()
    {
        dialoguePanel.SetActive(true);
    }

    public void HideDialoguePanel()
    {
        dialoguePanel.SetActive(false);
    }


    /// <summary>
    /// Fills one label per answer in order, so it needs at least as many labels as answers. Labels
    /// past the answer count keep the empty text set by ResetAll.
    /// </summary>
    public void SetButtonsText(List<Answer> answers)
    {
        for (int i = 0; i < answers.Count; i++)
        {
            buttonsTMP[i].text = answers[i].text;
        }
    }

    /// <summary>
    /// numberButton is used as an index into the current answers; DialogueController logs and
    /// ignores out-of-range values.
    /// </summary>
    public void OnAnswerButtonClick(int numberButton)
    {
        OnAnswerButtonClicked?.Invoke(numberButton);
    }

    public void SetCharacterImage(Sprite sprite)
    {
        characterImage.sprite = sprite;
        // Keeps the portrait's proportions inside the image rectangle.
        characterImage.preserveAspect = true;
    }

    private void ResetAll()
    {
        characterImage.sprite = null;
        foreach (var btn in buttonsTMP)
        {
            btn.text = "";
        }

        characterNameTextArea.text = "";
        dialogueLineTextArea.text = "";
    }

    public void OnClosingButtonClick()
    {
        OnClosingButtonClicked?.Invoke();
    }
}
