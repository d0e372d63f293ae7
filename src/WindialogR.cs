using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Jeeto VIP 36 win dialog: shows the win amount. The game shows and hides it.
/// </summary>
public class WindialogR : MonoBehaviour
{
    public Text winTxt;

    public void SetWinAmount(string win)
    {
        winTxt.text = win;
    }
}
