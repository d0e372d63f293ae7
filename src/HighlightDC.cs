using UnityEngine;

/// <summary>
/// Double Chance wheel marks: each wheel's drawn digit, and the frame round the won number.
/// </summary>
public class HighlightDC : MonoBehaviour
{
    public GameObject midHighlight;
    public GameObject innerHighlight;
    public GameObject frame;

    public void Reset()
    {
        midHighlight.SetActive(false);
        innerHighlight.SetActive(false);
        frame.SetActive(false);
    }

    public void PlayHighlightAnim()
    {
        frame.SetActive(true);
    }

    public void StopHighlightAnim()
    {
        frame.SetActive(false);
    }
}
