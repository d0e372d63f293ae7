/// <summary>
/// Names of effects, one value each, that game code can pick among.
/// </summary>
public enum Effects
{
    BLACK,
    FINAL_CHANCE,
    GREEN,
    NO_MORE_BET,
    PLACE_BETS,
    RED,
    WHEEL2,
    WIN,
    WIN_JJ
}
