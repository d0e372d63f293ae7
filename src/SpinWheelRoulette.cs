using UnityEngine;

/// <summary>
/// The Jeeto VIP 36 number ring, set to the drawn pocket (0..36, 37 for double zero).
/// </summary>
public class SpinWheelRoulette : MonoBehaviour
{
    public int numberOfSegments = 38;
    public int temp;

    public void startRotationImmediate(string value, int wheel)
    {
        transform.localRotation = Quaternion.Euler(0f, 0f, -int.Parse(value) * 360f / numberOfSegments);
    }
}
