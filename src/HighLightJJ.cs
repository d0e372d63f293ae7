using System.Collections;
using UnityEngine;

/// <summary>
/// The pointer over the card wheels (Jeeto Joker, 52 Cards). Its frame marks the drawn card once
/// the wheels stop; Reset takes it away for the next spin.
/// </summary>
public class HighLightJJ : MonoBehaviour
{
    public GameObject frame;

    public virtual void Reset()
    {
        StopAllCoroutines();
        frame.SetActive(false);
    }

    /// <summary>
    /// Blinks the frame a few times and leaves it shown.
    /// </summary>
    public void PlayHighlightAnim()
    {
        StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        for (int i = 0; i < 6; i++)
        {
            frame.SetActive(i % 2 == 0);
            yield return new WaitForSeconds(0.25f);
        }
        frame.SetActive(true);
    }
}
