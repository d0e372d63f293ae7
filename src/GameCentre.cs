/*
 * The calls that UIManager and the seats make on whichever game is loaded, reached as
 * UIManager.Instance.game.GetComponent<GameCentre>() in ChipHistory.RightClick. Seats and the
 * take-back path go through bettingOpen, EnablePlayButton, UpdateStatusMsg and
 * SendClearSingleBetRequest. The Update...Response methods take the server's replies as balances,
 * in-play totals and SFSObject or ISFSObject data.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// What UIManager and the seats ask of the running game, whichever game it is.
/// </summary>
public interface GameCentre
{
    int curChip { get; set; }
    int gameTimeR { get; }
    /// <summary>
    /// ChipHistory sends a right-click take-back only while this is true and the seat's last chip
    /// is above 0.
    /// </summary>
    bool bettingOpen { get; }

    void Init(string gID);
    void StopGame();
    void ClearGame();
    void UpdateRoomID(string roomid);
    void UpdateGameTimer(int seconds, bool hideTimer);
    /// <summary>
    /// ButtonDC calls this with CLEAR and DOUBLE set to true once a seat holds a positive stake.
    /// </summary>
    void EnablePlayButton(ButtonType bttonType, bool enable);
    /// <summary>
    /// BetButton and ButtonConnecter pass a Constants message here when a bet request reports an
    /// error.
    /// </summary>
    void UpdateStatusMsg(string msg);
    /// <summary>
    /// lastBet is the chip being taken back, never more than the seat's stake. Group is true from
    /// ButtonConnecter and from GroupBtn52C seats, and false from plain seats.
    /// </summary>
    void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false);

    void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted);
    void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV);
    void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
    void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay);
    void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr);
    void UpdateClearResponse(int bal, int betInplay);
    void UpdateStopResponse(string cmd, SFSObject obj);
    void UpdateBonusResponse(bool powerMode, int powerValue);
    void UpdateResetResponse(string roomID, int gameTime);
    void UpdateHistoryResponse(string cmd, SFSObject obj);
    void UpdateBetSavedResponse(string cmd, SFSObject obj);
    void UpdateClaimTicketResponse(string cmd, SFSObject obj);
    void UpdateAutoClaimResponse(string cmd, SFSObject obj);
    void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay);
    void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj);
    void UpdateNotClaimedResponse(string cmd, SFSObject obj);
    void UpdateDeleteResponse(string cmd, SFSObject obj);
    void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay);
    void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay);
    void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal);
    void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay);
    void UpdatePaySlipResponse(string cmd, SFSObject obj);
    void UpdateBetResponse(int bal, int betInplay);
    void UpdateBetNotSavedResponse(int bal);
    void UpdateStopBettingResponse();
}
