/*
 * Suspect dossier page: builds the suspect grid, shows each suspect's portrait in its cell and
 * fills labelled profile fields for the selected suspect. Suspect data comes from the scene's
 * DossierController, and clicks go through the shared PageUI selection flow, which raises
 * OnDescriptionRequested for the controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DossierUI : PageUI
{
    [Header("Selected Suspect Info")]
    [SerializeField] private Image selectedSuspectImage;
    [SerializeField] private TextMeshProUGUI selectedSuspectName;
    [SerializeField] private TextMeshProUGUI selectedSuspectAge;
    [SerializeField] private TextMeshProUGUI selectedSuspectOccupation;
    [SerializeField] private TextMeshProUGUI selectedSuspectLikePizza;
    [SerializeField] private TextMeshProUGUI selectedSuspectDislikePizza;
    [SerializeField] private TextMeshProUGUI selectedSuspectAllergy;
    [SerializeField] private TextMeshProUGUI selectedSuspectHobbies;
    [SerializeField] private TextMeshProUGUI selectedSuspectCharacteristic;
    [SerializeField] private TextMeshProUGUI selectedSuspectTestimony;

    /// <summary>
    /// Label prefixes that ResetDescription writes on their own, with no value after them.
    /// </summary>
    const string namePrefix = "Имя: ";
    const string agePrefix = "Возраст: ";
    const string occupationPrefix = "Род деятельности: ";    
    const string likePizzaPrefix = "Любимая пицца: ";    
    const string dislikePizzaPrefix = "Нелюбимая пицца: ";    
    const string allergyPrefix = "Аллергия: ";    
    const string hobbiesPrefix = "Увлечения: ";
    
    private DossierController dossierController => GameScene.Instance.DossierController;

    /// <summary>
    /// Appends gridSize new cells to any already in uiCells; cellPrefab must be a DossierCellUI.
    /// </summary>
    public override void InitializePageUI(int gridSize)
    {
        for (int i = 0; i < gridSize; i++)
        {
            DossierCellUI cell = Instantiate(cellPrefab as DossierCellUI, contentPanel);
            uiCells.Add(cell);
        }
    }

    private void OnEnable()
    {
        // Only cells in uiCells at enable time get handlers, and disabling removes the same pair.
        foreach (CellUI cell in uiCells)
        {
            if (cell is not DossierCellUI dossierCell)
                continue;

            dossierCell.OnCellClicked += HandleCellSelection;
            dossierCell.OnRightMouseBtnClick += HandleShowCellActions;
        }
    }

    private void OnDisable()
    {
        foreach (CellUI cell in uiCells)
        {
            if (cell is not DossierCellUI dossierCell)
                continue;

            dossierCell.OnCellClicked -= HandleCellSelection;
            dossierCell.OnRightMouseBtnClick -= HandleShowCellActions;
        }
    }

    public override void UpdateOneCell(Entry entry)
    {
        SuspectEntry suspectEntry = entry as SuspectEntry;
        // Positions past the grid are ignored before any suspect lookup.
        if (entry.Position >= uiCells.Count)
            return;

        SuspectInfo suspectInfo = dossierController.GetSuspectInfo(suspectEntry);
        // A suspect without a sprite leaves an empty cell, which then ignores clicks.
        if(suspectInfo.Sprite != null)
        {
            uiCells[entry.Position].SetData(suspectInfo.Sprite);
            return;
        }
        uiCells[entry.Position].ResetData();
    }

    public override void ResetDescription()
    {
        selectedSuspectImage.sprite = null;
        // Each labelled field goes back to its bare prefix, and the last two fields get empty
        // text.
        selectedSuspectName.text = namePrefix;
        selectedSuspectAge.text = agePrefix;
        selectedSuspectOccupation.text = occupationPrefix;
        selectedSuspectLikePizza.text = likePizzaPrefix;
        selectedSuspectDislikePizza.text = dislikePizzaPrefix;
        selectedSuspectAllergy.text = allergyPrefix;
        selectedSuspectHobbies.text = "";
        selectedSuspectCharacteristic.text = "";
    }

    public void SetDescription(SuspectInfo suspect)
    {
        // Each field receives the suspect's string exactly as given, with no prefix added.
        selectedSuspectImage.sprite = suspect.Sprite;
        selectedSuspectImage.preserveAspect = true;
        selectedSuspectName.text = suspect.Name;
        selectedSuspectAge.text = suspect.Age;
        selectedSuspectOccupation.text = suspect.Occupation;
        selectedSuspectLikePizza.text = suspect.LikePizza;
        selectedSuspectDislikePizza.text = suspect.DislikePizza;
        selectedSuspectAllergy.text = suspect.Allergy;
        selectedSuspectHobbies.text = suspect.Hobbies;
        selectedSuspectCharacteristic.text = suspect.Characteristic;
        selectedSuspectTestimony.text = suspect.Testimony;
    }
}
