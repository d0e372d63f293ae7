/*
 * Shows Triple Chance power-spin state on powerSpinTxt as "NX", grows it to 1.2 during a power
 * spin, and plays centre animations by state name. ShowPowerModeOnReset and CancelTweens undo that
 * scaling before the next round.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Triple Chance wheel: the centre animation, the power-spin multiplier and the coin throw for
/// big wins. The rings themselves are SpinWheelnew children.
/// </summary>
public class Wheel : MonoBehaviour
{
    public Animator centerWheel;
    public Text powerSpinTxt;
    public GameObject coins;

    public void CancelTweens()
    {
        // Stops a running badge scale, so it cannot go on after a reset sets the scale back to 1.
        LeanTween.cancel(powerSpinTxt.gameObject);
    }

    public void StartCenterWheelRotation(string anim)
    {
        // Start and stop differ only by the state name passed in.
        centerWheel.Play(anim);
    }

    public void StopCenterWheelRotation(string anim)
    {
        centerWheel.Play(anim);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
        ShowPowerMode(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
        ShowPowerMode(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        // Undoes the 1.2 scale from ScalePowerModeOnSpin; both arguments are ignored.
        powerSpinTxt.transform.localScale = new Vector3(1f, 1f, 1f);
        powerSpinTxt.gameObject.SetActive(false);
    }

    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        if (powerSpinMode)
        {
            LeanTween.scale(powerSpinTxt.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.3f);
        }
    }

    public void ThrowCoins()
    {
        // Turning it off first restarts anything that starts on enable, even if coins was already
        // active.
        coins.SetActive(false);
        coins.SetActive(true);
    }

    void ShowPowerMode(int powerSpinValue, bool powerSpinMode)
    {
        powerSpinTxt.text = powerSpinValue + "X";
        // Value 3 in power mode shows "3X"; value 1 writes "1X" but keeps it hidden.
        powerSpinTxt.gameObject.SetActive(powerSpinMode && powerSpinValue > 1);
    }
}
