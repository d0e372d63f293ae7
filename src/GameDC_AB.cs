/// <summary>
/// Double Chance Pro (room AB1): played on the Double Chance board, so GameDC serves it whole.
/// </summary>
public class GameDC_AB : GameDC
{
}
