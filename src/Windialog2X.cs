using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win dialog of a power spin: total win and its multiplier. The game shows and hides it.
/// </summary>
public class Windialog2X : MonoBehaviour
{
    public Text winTxt;
    public Text multiplierTxt;

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetWinData(string win, int powerSpinValue)
    {
        winTxt.text = win;
        multiplierTxt.text = powerSpinValue + "X";
    }
}
