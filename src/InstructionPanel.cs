using UnityEngine;

/// <summary>
/// The panel that pops up with a game's status message; the game shows it and hides it after a
/// few seconds.
/// </summary>
public class InstructionPanel : MonoBehaviour
{
}
