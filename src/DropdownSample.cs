/*
 * Sample handler that writes both dropdowns' selected indices into a text label when the button is
 * clicked.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Example script to access data from TMP_Dropdown objects.
/// </summary>
public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // An index of -1 means nothing is chosen in the placeholder dropdown, so the error text is
        // shown instead; e.g. indices 0 and 2 give 0 - 2 on a second line.
        text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" 
            + dropdownWithoutPlaceholder.value.ToString() + " - " 
            + dropdownWithPlaceholder.value.ToString()
            : "Error: Please make a selection";
    }
}
