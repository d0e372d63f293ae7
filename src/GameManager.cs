using UnityEngine;

/// <summary>
/// Marks the main Canvas; GameController looks it up there.
/// </summary>
public class GameManager : MonoBehaviour
{
}
