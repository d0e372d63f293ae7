using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Jeeto Joker win dialog: SetWinData shows it with the won chips and, for a power spin, the
/// multiplier.
/// </summary>
public class WinDialogJJ : MonoBehaviour
{
    public Text winTxt;
    public Text powerTxt;

    public void SetWinData(int win, int powerSpinValue)
    {
        winTxt.text = win.ToString();
        powerTxt.text = powerSpinValue > 1 ? powerSpinValue + "X" : string.Empty;
        EnableDialog(true);
    }

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
