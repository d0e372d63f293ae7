using UnityEngine;

/// <summary>
/// The lobby's notice board: shown in the lobby, hidden while a game is on.
/// </summary>
public class BulletinBoard : MonoBehaviour
{
    public void Enable(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
