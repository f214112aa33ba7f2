/*
 * Inventory window shell that relays the two tab bookmark clicks and the close button through
 * public callbacks, and shows or hides itself by activation.
 */
using System;
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    [SerializeField] private CluesUI uiEvidence;
    [SerializeField] private DossierUI uiDossier;
    [SerializeField] private BookmarkUI uiEvidenceBookmark;
    [SerializeField] private BookmarkUI uiDossierBookmark;

    /// <summary>
    /// Plain delegate fields rather than events, so any holder can invoke or replace them as well
    /// as add listeners.
    /// </summary>
    public Action OnEvidenceSelected, OnDossierSelected, OnClosingButtonClicked;

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps exactly one handler per bookmark
    /// across repeated show and hide.
    /// </summary>
    private void OnEnable()
    {
        uiEvidenceBookmark.OnBookmarkClicked += HandleEvidenceSelection;
        uiDossierBookmark.OnBookmarkClicked += HandleDossierSelection;
    }

    private void OnDisable()
    {
        uiEvidenceBookmark.OnBookmarkClicked -= HandleEvidenceSelection;
        uiDossierBookmark.OnBookmarkClicked -= HandleDossierSelection;
    }

    private void HandleEvidenceSelection() => OnEvidenceSelected?.Invoke();
    private void HandleDossierSelection() => OnDossierSelected?.Invoke();

    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void OnClosingButtonClick()
    {
        OnClosingButtonClicked?.Invoke();
    }
}
