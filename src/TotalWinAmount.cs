/// <summary>
/// A round's win split by bet section.
/// </summary>
public class TotalWinAmount
{
    public int singleWin;
    public int doubleWin;
    public int tripleWin;
    public int andarWin;
    public int baharWin;
}
