using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Triple Chance bet seat, named by its number. A click bets the current chip and opens its
/// input field, where a typed amount replaces the stake.
/// </summary>
public class UISetup : MonoBehaviour, IPointerClickHandler
{
    public bool redBtn;
    public InputField inputField;
    public Text chipsTxt;
    readonly ChipHistory history = new ChipHistory();

    public string seat { get { return name; } }

    Game game { get { return UIManager.Instance.game.GetComponent<Game>(); } }

    void Awake()
    {
        Game.betButtons.Add(this);
        inputField.onEndEdit.AddListener(OnEndEdit);
    }

    void OnDestroy()
    {
        Game.betButtons.Remove(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (history.RightClick(eventData, seat))
            return;
        game.SendBetRequest(seat, game.OnError);
        numberSelection();
    }

    void OnEndEdit(string text)
    {
        int amount;
        if (int.TryParse(text, out amount))
            game.SendBetRequest(seat, amount, game.OnError);
        inputField.text = string.Empty;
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
    /// Shows chip as the seat's stake; 0 puts the seat back to its plain look.
    /// </summary>
    public void valueUpdates(int chip, bool showInfo)
    {
        if (chip <= 0)
        {
            clear();
            return;
        }
        history.Staked(chip);
        GetComponent<Image>().sprite = redBtn ? UIManager.Instance.redSelectedImg : UIManager.Instance.greenSelectedImg;
        chipsTxt.text = chip.ToString();
        game.EnablePlayButton(ButtonType.CLEAR, true);
        game.EnablePlayButton(ButtonType.DOUBLE, true);
    }

    public void OnUndo(int chip)
    {
        valueUpdates(chip, false);
    }

    public void clear()
    {
        history.Staked(0);
        GetComponent<Image>().sprite = redBtn ? UIManager.Instance.redImg : UIManager.Instance.greenImg;
        chipsTxt.text = string.Empty;
    }
}
