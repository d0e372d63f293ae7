using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round's clock as an image that empties as the countdown runs out.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer Instance { get { if (timer == null) { timer = FindObjectOfType<Timer>(); } return timer; } }

    static Timer timer;

    public Image timerImage;

    int lastSec;
    int roundSec;

    /// <summary>
    /// A count above the last one starts a new countdown, and its first value is the full image.
    /// </summary>
    public void updateImageTimer(int sec)
    {
        if (sec > lastSec)
            roundSec = sec;
        lastSec = sec;
        timerImage.fillAmount = (float)sec / roundSec;
    }
}
