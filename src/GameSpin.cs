/// <summary>
/// Spin 2 Win (room STW1): played on the Double Chance board, so GameDC serves it whole.
/// </summary>
public class GameSpin : GameDC
{
}
