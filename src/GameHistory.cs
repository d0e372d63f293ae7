/// <summary>
/// An entry of GameController.gameHistory; nothing is stored in it yet.
/// </summary>
public class GameHistory
{
}
