/// <summary>
/// One past draw: its lucky number and its bonus (power spin) multiplier.
/// </summary>
public class SpinHistory
{
    public string luckyNo;
    public int bonusSpin;
    public bool isWon;

    public SpinHistory(string luckyNo, int bonusSpin)
    {
        this.luckyNo = luckyNo;
        this.bonusSpin = bonusSpin;
    }

    public SpinHistory(string luckyNo, int bonusSpin, bool isWon) : this(luckyNo, bonusSpin)
    {
        this.isWon = isWon;
    }
}
