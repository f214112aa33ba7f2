/*
 * Opens and closes the inventory window and switches between its clues and dossier tabs. Opening
 * shows the clues tab. A tab switch first hides both tabs and then shows one, and closing hides
 * both tabs and then the window. IsInventoryOpen tracks the window for the input toggle.
 */
using UnityEngine;

public class InventoryController: MonoBehaviour
{
    [SerializeField] private InventoryUI uiInventory;
    private CluesController cluesController => GameScene.Instance.CluesController;
    private DossierController dossierController => GameScene.Instance.DossierController;


    public bool IsInventoryOpen { get; private set; }

    private void Awake()
    {
        IsInventoryOpen = false;
        PrepareUI();
    }

    /// <summary>
    /// Hidden in Start, after Awake has subscribed to the UI events, so the window begins closed.
    /// </summary>
    private void Start()
    {
        uiInventory.HideUI();
    }

    private void PrepareUI()
    {
        uiInventory.OnEvidenceSelected += ShowCluesUI;
        uiInventory.OnDossierSelected += ShowDossierUI;
        uiInventory.OnClosingButtonClicked += HideInventoryUI;
    }

    private void OnDestroy()
    {
        if (uiInventory != null)
        {
            uiInventory.OnEvidenceSelected -= ShowCluesUI;
            uiInventory.OnDossierSelected -= ShowDossierUI;
            uiInventory.OnClosingButtonClicked -= HideInventoryUI;
        }
    }

    /// <summary>
    /// Opening always lands on the clues tab, whichever tab was shown last.
    /// </summary>
    public void ShowInventoryUI()
    {
        uiInventory.ShowUI();
        cluesController.ShowUI();
        dossierController.HideUI();
        IsInventoryOpen = true;
    }

    public void HideInventoryUI()
    {
        HideAllTabs();
        uiInventory.HideUI();
        IsInventoryOpen = false;
    }

    private void HideAllTabs()
    {
        cluesController.HideUI();
        dossierController.HideUI();
    }

    private void ShowCluesUI()
    {
        HideAllTabs();
        cluesController.ShowUI();

    }

    private void ShowDossierUI()
    {
        HideAllTabs();
        dossierController.ShowUI();
    }
}
