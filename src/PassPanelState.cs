/// <summary>
/// NORMAL: a change asked for from the lobby; EXPIRED_PASS: a change forced at login.
/// </summary>
public enum PassPanelState
{
    NORMAL,
    EXPIRED_PASS
}
