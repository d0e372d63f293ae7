using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Jeeto Joker wheel's centre: its animation, the power-spin badge and the coin burst. The
/// outer and mid wheels are SpinWheelnew children that the game turns itself.
/// </summary>
public class WheelJJ : MonoBehaviour
{
    /// <summary>
    /// Badge for each power value: powerValSprite[value - 1].
    /// </summary>
    public Sprite[] powerValSprite;
    public Image powerModeImg;
    public Animator centerWheel;
    public ParticleSystem coins;

    public void CancelTweens()
    {
        LeanTween.cancel(powerModeImg.gameObject);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
        ShowPowerMode(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        ShowPowerMode(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
        ShowPowerMode(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Pops the badge of a power spin in as the wheels stop.
    /// </summary>
    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        if (powerSpinMode && powerSpinValue > 1)
        {
            powerModeImg.transform.localScale = new Vector3(0, 0, 0);
            LeanTween.scale(powerModeImg.gameObject, new Vector3(1, 1, 1), 0.5f);
        }
    }

    public void StartCenterWheelRotation(string anim)
    {
        centerWheel.Play(anim);
    }

    public void StopCenterWheelRotation(string anim)
    {
        centerWheel.Play(anim);
    }

    public void ThrowCoins()
    {
        coins.Play();
    }

    /// <summary>
    /// The badge shows only in power mode with a value above 1 (a multiplier).
    /// </summary>
    private void ShowPowerMode(int powerSpinValue, bool powerSpinMode)
    {
        bool show = powerSpinMode && powerSpinValue > 1;
        powerModeImg.gameObject.SetActive(show);
        if (show)
            powerModeImg.sprite = powerValSprite[powerSpinValue - 1];
    }
}
