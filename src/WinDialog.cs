using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win dialog: total win and the win per section. The game shows and hides it.
/// </summary>
public class WinDialog : MonoBehaviour
{
    public Text totalWinTxt;
    public Text singleWinTxt;
    public Text doubleWinTxt;
    public Text tripleWinTxt;

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetWinData(string total, string single, string doubleWin, string triple)
    {
        totalWinTxt.text = total;
        singleWinTxt.text = single;
        doubleWinTxt.text = doubleWin;
        tripleWinTxt.text = triple;
    }
}
