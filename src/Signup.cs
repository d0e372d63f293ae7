using UnityEngine;

/// <summary>
/// The sign-up panel: closed at start, opened by the login screen's sign-up button.
/// </summary>
public class Signup : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(false);
    }
}
