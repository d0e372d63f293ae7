/// <summary>
/// the TEZ1 game (no room opens it): played on the Double Chance board, so GameDC serves it whole.
/// </summary>
public class GameTez : GameDC
{
}
