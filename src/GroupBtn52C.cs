/// <summary>
/// A 52 Cards group seat covering the cards named in ConnectButtons. It is a Button52C, so
/// Game52C draws, undoes and clears its stake as it does a card's; a click stakes the current
/// chip on the whole group through Game52C.SendGroupBetRequest, sent as one "FC_GRP" + seat count
/// bet.
/// </summary>
public class GroupBtn52C : Button52C
{
    public string[] ConnectButtons;

    protected override void Awake()
    {
        base.Awake();
        Game52C.grpBetButtons.Add(this);
    }

    /// <summary>
    /// A group takes no typed amount.
    /// </summary>
    protected override void Start()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Game52C.grpBetButtons.Remove(this);
    }

    protected override void Bet()
    {
        game.SendGroupBetRequest(seat, name, game.OnError);
    }
}
