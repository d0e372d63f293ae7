/// <summary>
/// Round phases that a game can be in, one value each.
/// </summary>
public enum GameState
{
    COUNTDOWN,
    STOP_BETTING,
    STOP_COUNTDOWN
}
