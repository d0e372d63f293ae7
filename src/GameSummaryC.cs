/*
 * Holds one round of the game summary report as public fields, which the constructor fills in
 * parameter order. The round's bets are split into single, double and triple lists of Bets, plus a
 * list of GroupBets.
 */
using System.Collections.Generic;

/// <summary>
/// One round of the player's game summary report, as the report API gives it.
/// </summary>
public class GameSummaryC
{
    public string gameName;
    public string deviceType;
    public string gameId;
    public int playedChips;
    public int winChips;
    public bool claimed;
    public int ticketId;
    public List<Bets> singleBets;
    public List<Bets> doubleBets;
    public List<Bets> tripleBets;
    public string luckyNo;
    public int bonusSpinVal;
    public string DrawTime;
    public string ticketTime;
    public bool cancelled;
    public double comm;
    /// <summary>
    /// Group bets have their own list type, GroupBets, separate from the single, double and triple
    /// Bets lists.
    /// </summary>
    public List<GroupBets> groupBets;

    /// <summary>
    /// Stores each argument as given. The lists are kept as the same references rather than copied,
    /// and a null list stays null.
    /// </summary>
    public GameSummaryC(string gameName, string deviceType, string gameId, int playedChips, int winChips, bool claimed, int ticketId,
        List<Bets> singleBets, List<Bets> doubleBets, List<Bets> tripleBets, string luckyNo, int bonusSpinVal, string DrawTime,
        string ticketTime, bool cancelled, double comm, List<GroupBets> groupBets)
    {
        this.gameName = gameName;
        this.deviceType = deviceType;
        this.gameId = gameId;
        this.playedChips = playedChips;
        this.winChips = winChips;
        this.claimed = claimed;
        this.ticketId = ticketId;
        this.singleBets = singleBets;
        this.doubleBets = doubleBets;
        this.tripleBets = tripleBets;
        this.luckyNo = luckyNo;
        this.bonusSpinVal = bonusSpinVal;
        this.DrawTime = DrawTime;
        this.ticketTime = ticketTime;
        this.cancelled = cancelled;
        this.comm = comm;
        this.groupBets = groupBets;
    }
}
