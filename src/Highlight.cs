using UnityEngine;

/// <summary>
/// Triple Chance wheel marks: each wheel's drawn digit, and the frame round the won number.
/// </summary>
public class Highlight : MonoBehaviour
{
    public GameObject outerHighlight;
    public GameObject midHighlight;
    public GameObject innerHighlight;
    public GameObject frame;

    public void Reset()
    {
        outerHighlight.SetActive(false);
        midHighlight.SetActive(false);
        innerHighlight.SetActive(false);
        frame.SetActive(false);
    }

    public void StopHighlightAnim()
    {
        frame.SetActive(false);
    }
}
