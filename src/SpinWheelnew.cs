using UnityEngine;

/// <summary>
/// One ring of a game's wheel, turned to a drawn segment. Rings 1, 2 and 3 (outer, mid, inner)
/// come to rest 5, 6 and 7.6 seconds after the spin starts, when the games reveal their digits.
/// </summary>
public class SpinWheelnew : MonoBehaviour
{
    public int numberOfSegments = 10;
    public int temp;
    float angle;

    static readonly float[] stopTimes = { 0f, 5f, 6f, 7.6f };

    public void startRotation(string value, int wheel)
    {
        TurnTo(int.Parse(value), 3, stopTimes[wheel]);
    }

    public void startRotationImmediate(string value, int wheel)
    {
        TurnTo(int.Parse(value), 0, 0f);
    }

    void TurnTo(int segment, int turns, float time)
    {
        float target = segment * 360f / numberOfSegments;
        float by = turns * 360f + (target - angle + 360f) % 360f;
        angle = target;
        LeanTween.cancel(gameObject);
        LeanTween.rotateAroundLocal(gameObject, Vector3.back, by, time).setOnComplete(() =>
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, -target);
        });
    }
}
