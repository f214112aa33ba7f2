/*
 * Base for an inventory page controller: ShowUI shows its page first, then has the subclass refill
 * the cells and select the first entry.
 */
using UnityEngine;

public abstract class PageController : MonoBehaviour
{
    [SerializeField] protected PageUI uiPage;

    [SerializeField] protected int gridSize = 10;

    protected abstract void UpdateUI();
    protected abstract void SelectFirstEntry();

    public void ShowUI(){
        uiPage.Show();
        UpdateUI();
        SelectFirstEntry();
    }

    public void HideUI(){
        uiPage.Hide();
    }
}
