/// <summary>
/// One bet of a reported round: the seat, the chips on it and the prize it won.
/// </summary>
public class Bets
{
    public string seatNo;
    public int chips;
    public int prize;

    public Bets(string seatNo, int chips, int prize)
    {
        this.seatNo = seatNo;
        this.chips = chips;
        this.prize = prize;
    }
}
