using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A 52 Cards seat, one card named by its suit digit and value index ("00" .. "312"), built from
/// Game52C.buttonPrefab. A click stakes the current chip through Game52C.SendBetRequest; a typed
/// amount replaces the stake. A staked seat shows the game's betSprite and its total on
/// valueChipG, an empty one normalSprite and no chip.
/// </summary>
public class Button52C : MonoBehaviour, IPointerClickHandler
{
    public Image suiteImg;
    public Text valueTxt;
    public GameObject valueChipG;
    public InputField inputField;
    private readonly ChipHistory history = new ChipHistory();

    public string seat
    {
        get { return name; }
    }

    protected Game52C game
    {
        get { return UIManager.Instance.game.GetComponent<Game52C>(); }
    }

    protected virtual void Awake()
    {
        Game52C.betButtons.Add(this);
    }

    protected virtual void Start()
    {
        inputField.onEndEdit.AddListener(OnAmountTyped);
    }

    protected virtual void OnDestroy()
    {
        Game52C.betButtons.Remove(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (history.RightClick(eventData, seat, this is GroupBtn52C))
            return;
        if (eventData.button == PointerEventData.InputButton.Left)
            Bet();
    }

    protected virtual void Bet()
    {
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
        if (chip > 0)
        {
            UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, true);
            UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, true);
        }
        GetComponent<Image>().sprite = chip > 0 ? UIManager.Instance.betSprite : UIManager.Instance.normalSprite;
        valueChipG.SetActive(chip > 0);
        valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
    }

    public void OnUndo(int chip)
    {
        valueUpdates(chip, false);
    }

    public void Clear()
    {
        valueUpdates(0, false);
    }

    /// <summary>
    /// An empty card shows no label, so closing the betting changes nothing on it.
    /// </summary>
    public void clearPlay(bool enable)
    {
    }
}
