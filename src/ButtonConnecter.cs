using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Jeeto VIP 36 group seat (split, street, column, row, half, colour, parity...), named by its
/// group key. It covers the number seats in ConnectButtons; a click bets the current chip on the
/// group.
/// </summary>
public class ButtonConnecter : MonoBehaviour, IPointerClickHandler
{
    public enum GroupBetType { C1, C2, C3, R1, R2, R3, FH, SH, RED, BLACK, ODD, EVEN }

    public string[] ConnectButtons;
    public GroupBetType _groupBetTypes;
    public Text chipsTxt;
    readonly ChipHistory history = new ChipHistory();

    public string seat { get { return name; } }

    GameR game { get { return UIManager.Instance.game.GetComponent<GameR>(); } }

    void Awake()
    {
        GameR.grpBetButtons.Add(this);
    }

    void OnDestroy()
    {
        GameR.grpBetButtons.Remove(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (history.RightClick(eventData, seat, true))
            return;
        game.SendGroupBetRequest(seat, seat, OnError);
    }

    void OnError(Exception e)
    {
        game.UpdateStatusMsg(e is MaxLimitReachedException ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS);
    }

    public void valueUpdates(int chip, bool showInfo, bool highlight)
    {
        history.Staked(chip);
        chipsTxt.text = chip.ToString();
        chipsTxt.gameObject.SetActive(chip > 0);
    }

    public void OnUndo(int chip)
    {
        valueUpdates(chip, false, false);
    }

    public void clear()
    {
        valueUpdates(0, false, false);
    }
}
