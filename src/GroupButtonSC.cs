using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A 16 Cards group seat (a row or a column: "AA", "AH" ...) covering the seats named in
/// ConnectButtons. A click stakes the current chip on the whole group through
/// GameJoker16C.SendGroupBetRequest; the stake is sent as one "SC_GRP" + seat count bet.
/// GroupbetCount, chipValueHistory and childBetValue count the chips SendBetArrayRequest spreads
/// over the covered seats.
/// </summary>
public class GroupButtonSC : MonoBehaviour, IPointerClickHandler
{
    public string[] ConnectButtons;
    public GameObject valueChipG;
    public int GroupbetCount;
    public List<int> chipValueHistory = new List<int>();
    public int[] childBetValue = new int[4];

    private int chips;
    private readonly ChipHistory history = new ChipHistory();

    public string seat
    {
        get { return name; }
    }

    void Awake()
    {
        GameJoker16C.grpBetButtons.Add(this);
    }

    void OnDestroy()
    {
        GameJoker16C.grpBetButtons.Remove(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (history.RightClick(eventData, seat, true))
            return;
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            GameJoker16C game = UIManager.Instance.game.GetComponent<GameJoker16C>();
            game.SendGroupBetRequest(seat, name, game.OnError);
        }
    }

    public void valueUpdates(int chip, bool unused)
    {
        history.Staked(chip);
        chips = chip;
        if (chip > 0)
        {
            UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, true);
            UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, true);
        }
        UpdateTotalAmount();
    }

    public void OnUndo(int chip)
    {
        valueUpdates(chip, false);
    }

    /// <summary>
    /// Shows the group's stake on its chip, or "Play" while it has none.
    /// </summary>
    public void UpdateTotalAmount()
    {
        valueChipG.GetComponent<Image>().enabled = chips > 0;
        valueChipG.transform.GetChild(0).GetComponent<Text>().text = chips > 0 ? chips.ToString() : "Play";
    }

    public void clear()
    {
        valueUpdates(0, false);
    }

    public void clearV()
    {
        GroupbetCount = 0;
        chipValueHistory.Clear();
        Array.Clear(childBetValue, 0, childBetValue.Length);
    }

    /// <summary>
    /// With enable the "Play" label of an empty group is taken away (betting is closed).
    /// </summary>
    public void clearPlay(bool enable)
    {
        if (chips <= 0)
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = enable ? string.Empty : "Play";
    }
}
