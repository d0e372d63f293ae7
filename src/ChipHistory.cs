using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// A seat's chips, the last on top, read off the stakes the game draws on the seat: a higher
/// stake is a chip put on, a lower one a chip taken back, 0 an empty seat. A right click on the
/// seat takes its last chip back through the game's SendClearSingleBetRequest while betting is open.
/// </summary>
public class ChipHistory
{
    readonly Stack<int> chips = new Stack<int>();
    int stake;

    public void Staked(int chip)
    {
        if (chip <= 0)
            chips.Clear();
        else if (chip > stake)
            chips.Push(chip - stake);
        else if (chip < stake && chips.Count > 0)
            chips.Pop();
        stake = chip;
    }

    /// <summary>
    /// True for a right click, which puts no chip on. A stake typed lower than its last chip
    /// gives back only what is left.
    /// </summary>
    public bool RightClick(PointerEventData eventData, string seat, bool group = false)
    {
        if (eventData.button != PointerEventData.InputButton.Right)
            return false;
        GameCentre game = UIManager.Instance.game.GetComponent<GameCentre>();
        int last = chips.Count > 0 ? Math.Min(chips.Peek(), stake) : stake;
        if (game.bettingOpen && last > 0)
            game.SendClearSingleBetRequest(last, seat, group);
        return true;
    }
}
