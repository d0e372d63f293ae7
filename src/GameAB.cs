/// <summary>
/// Andar Bahar (room ABC1): played on the Double Chance board, so GameDC serves it whole.
/// </summary>
public class GameAB : GameDC
{
}
