using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A game's information dialog, one page at a time: rules, pay check or history. The dialog is
/// open while its game object is active.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    public GameObject rulesPage;
    public GameObject payCheckPage;
    public GameObject historyPage;
    public Text historyItemTxt;

    public void OnInfoPressed()
    {
        OnRulesPressed();
    }

    public void OnRulesPressed()
    {
        ShowPage(rulesPage);
    }

    public void OnPayCheckPressed()
    {
        ShowPage(payCheckPage);
    }

    public void OnHistoryPressed()
    {
        ShowPage(historyPage);
    }

    /// <summary>
    /// A history item on the board was clicked: the history page opens on it.
    /// </summary>
    public void GHClicked(string item)
    {
        OnHistoryPressed();
        historyItemTxt.text = item;
    }

    public void OnCloseInfoDialog()
    {
        gameObject.SetActive(false);
    }

    void ShowPage(GameObject page)
    {
        gameObject.SetActive(true);
        rulesPage.SetActive(page == rulesPage);
        payCheckPage.SetActive(page == payCheckPage);
        historyPage.SetActive(page == historyPage);
    }
}
