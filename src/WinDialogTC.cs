using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Triple Chance win dialog: SetWinData shows it with the win and, on a power spin, the
/// multiplier. The game hides it.
/// </summary>
public class WinDialogTC : MonoBehaviour
{
    public Text winTxt;
    public Text multiplierTxt;

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetWinData(int win, int powerSpinValue)
    {
        winTxt.text = win.ToString();
        multiplierTxt.text = powerSpinValue + "X";
        multiplierTxt.gameObject.SetActive(powerSpinValue > 1);
        EnableDialog(true);
    }
}
