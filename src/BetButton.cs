using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Jeeto VIP 36 number seat ("0".."36", "37" for double zero), named by its number. A click bets
/// the current chip; a number typed in its input field replaces the stake.
/// </summary>
public class BetButton : MonoBehaviour, IPointerClickHandler
{
    public InputField inputField;
    public Text chipsTxt;
    int chips;
    readonly ChipHistory history = new ChipHistory();

    public string seat { get { return name; } }

    GameR game { get { return UIManager.Instance.game.GetComponent<GameR>(); } }

    void Awake()
    {
        GameR.betButtons.Add(this);
        inputField.onEndEdit.AddListener(OnEndEdit);
    }

    void OnDestroy()
    {
        GameR.betButtons.Remove(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (history.RightClick(eventData, seat))
            return;
        game.SendBetRequest(seat, OnError);
    }

    void OnEndEdit(string text)
    {
        int amount;
        if (int.TryParse(text, out amount))
            game.SendBetRequest(seat, amount, OnError);
        inputField.text = string.Empty;
    }

    void OnError(Exception e)
    {
        game.UpdateStatusMsg(e is MaxLimitReachedException ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS);
    }

    public void numberSelection()
    {
        game.DisableInputFields();
        inputField.gameObject.SetActive(true);
        inputField.Select();
        inputField.ActivateInputField();
    }

    public void DisableInputField()
    {
        inputField.gameObject.SetActive(false);
    }

    /// <summary>
    /// The stake shows only while there is one.
    /// </summary>
    public void CheckForBet()
    {
        chipsTxt.gameObject.SetActive(chips > 0);
    }

    public void ValueUpdates(int chip, bool showInfo, bool highlight)
    {
        history.Staked(chip);
        chips = chip;
        chipsTxt.text = chip.ToString();
        CheckForBet();
    }

    public void OnUndo(int chip)
    {
        ValueUpdates(chip, false, false);
    }

    public void clear()
    {
        ValueUpdates(0, false, false);
    }
}
