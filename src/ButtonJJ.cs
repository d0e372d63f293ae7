using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Jeeto Joker seat, named by its two digits ("21"). A click stakes the current chip through
/// GameJoker.SendBetRequest; a typed amount replaces the stake. The game draws the seat's total
/// on valueChipG, labelled "Play" while the seat is empty.
/// </summary>
public class ButtonJJ : MonoBehaviour, IPointerClickHandler
{
    public GameObject valueChipG;
    public InputField inputField;
    public int groupBetCount;
    public List<string> parentName = new List<string>();
    public bool lastbetGroup;

    private int chips;
    private readonly ChipHistory history = new ChipHistory();

    public string seat
    {
        get { return name; }
    }

    private GameJoker game
    {
        get { return UIManager.Instance.game.GetComponent<GameJoker>(); }
    }

    void Awake()
    {
        GameJoker.betButtons.Add(this);
    }

    void Start()
    {
        inputField.onEndEdit.AddListener(OnAmountTyped);
    }

    void OnDestroy()
    {
        GameJoker.betButtons.Remove(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (history.RightClick(eventData, seat))
            return;
        if (eventData.button == PointerEventData.InputButton.Left)
            game.SendBetRequest(seat, game.OnError);
    }

    /// <summary>
    /// Selects the seat for keyboard play: its field takes the amount to stake.
    /// </summary>
    public void numberSelection()
    {
        inputField.interactable = true;
        inputField.text = string.Empty;
        inputField.Select();
        inputField.ActivateInputField();
    }

    public void DisableInputField()
    {
        inputField.interactable = false;
    }

    private void OnAmountTyped(string text)
    {
        int amount;
        if (int.TryParse(text, out amount))
            game.SendBetRequest(seat, amount, game.OnError);
        inputField.text = string.Empty;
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
        valueChipG.GetComponent<Image>().enabled = chip > 0;
        valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip > 0 ? chip.ToString() : "Play";
    }

    public void OnUndo(int chip)
    {
        valueUpdates(chip, false);
    }

    public void clear()
    {
        groupBetCount = 0;
        parentName.Clear();
        lastbetGroup = false;
        valueUpdates(0, false);
    }

    /// <summary>
    /// With enable the "Play" label of an empty seat is taken away (betting is closed).
    /// </summary>
    public void clearPlay(bool enable)
    {
        if (chips <= 0)
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = enable ? string.Empty : "Play";
    }
}
