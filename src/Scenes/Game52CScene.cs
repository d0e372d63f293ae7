using UnityEngine;
using UnityEngine.UI;
using static GameJJ_PSScene;
using static MainScene;

/// <summary>
/// The 52 Cards scene (room FC1): Game52C on "Game52C" under the Canvas root. The game builds the
/// cards "00" .. "312" (suit H, D, C, S then value A .. K) from its button prefab; the rows "AH" ..
/// "AS" cover a suit, the columns "AA", "A2" .. "A10", "AJ", "AQ", "AK" a value.
/// </summary>
public static class Game52CScene
{
    public static void Build()
    {
        string[] values = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        Game52C game = Root("Game52C").AddComponent<Game52C>();
        Transform g = game.transform;
        Transform prefabs = Prefabs(g);

        game.Balance = Label(g, "Balance", string.Empty);
        game.txtRoomID = Label(g, "RoomID", string.Empty);
        game.txtTimer = Label(g, "Timer", string.Empty);
        Add<Timer>(g, "Clock");
        game.txtInPlay = Label(g, "InPlay", string.Empty);
        game.winTxt = Label(g, "Win", string.Empty);
        game.instructionPanel = Add<InstructionPanel>(g, "Message");
        game.txtMsg = Label(game.instructionPanel.transform, "Text", string.Empty);
        game.selectedChip = Chips(g);
        game.secLeftRandom = RandomButtons(g, 5, 10, 15, 20);
        game.clearBtn = NewButton(g, "ClearButton", "CLEAR");
        game.rebetBtn = NewButton(g, "RepeatButton", "REPEAT");
        game.doubleUpBtn = NewButton(g, "DoubleButton", "DOUBLE");
        game.infoBtn = NewButton(g, "InfoButton", "INFO");
        game.infoPanel = NewInfoPanel(g);
        // A card's Button is what a click selects and the arrow keys reach.
        game.buttonPrefab = CardButton<Button52C>(prefabs, "Card").gameObject;
        game.buttonPrefab.AddComponent<Button>();
        game.winDialogPrefab = Add<WinDialog>(prefabs, "WinDialog").gameObject;
        game.windialog2X = Add<Windialog2X>(g, "WinDialog2X").gameObject;

        Transform board = Child(g, "Board").transform;
        game.betButtonContainer = Board(board, "Cards", values.Length, 200, -200).transform;
        game.rowButtonPanel = Child(board, "Rows").transform;
        game.columnButtonPanel = Child(board, "Columns").transform;
        for (int s = 0; s < suits.Length; s++)
        {
            string[] seats = new string[values.Length];
            for (int v = 0; v < values.Length; v++)
                seats[v] = s + "" + v;
            CardButton<GroupBtn52C>(game.rowButtonPanel, "A" + suits[s]).ConnectButtons = seats;
        }
        for (int v = 0; v < values.Length; v++)
            CardButton<GroupBtn52C>(game.columnButtonPanel, "A" + values[v]).ConnectButtons = new[] { "0" + v, "1" + v, "2" + v, "3" + v };

        game.wheel = Wheel<Wheel52C>(g, values.Length);
        game.highlight = Add<HighLightJJ>(g, "Highlight").gameObject;
        game.Result = Child(g, "Result").transform;
        Label(game.Result, "Value", string.Empty);
        Add<Image>(game.Result, "Suit");
        game.CardSuiteI = Sprites(suits);

        Transform history = Child(g, "History").transform;
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < game.gamePlayHis.Length; i++)
        {
            string item = i.ToString();
            Button slot = NewButton(history, "H" + i, null);
            slot.onClick.AddListener(() => game.GameHistoryItemClicked(item));
            Transform card = Child(slot.transform, "Card").transform;
            Label(card, "Value", string.Empty);
            Add<Image>(card, "Suit");
            Add<Image>(slot.transform, "Bonus");
            game.gamePlayHis[i] = slot.transform;
        }
    }

    /// <summary>
    /// A card or group seat: its image, the animator that plays "winButton", and its stake chip
    /// with the text as child 0, hidden while empty.
    /// </summary>
    static T CardButton<T>(Transform parent, string name) where T : Button52C
    {
        T button = Add<T>(parent, name);
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<Animator>();
        button.valueChipG = Child(button.transform, "Chip");
        Label(button.valueChipG.transform, "Text", string.Empty);
        button.valueChipG.SetActive(false);
        return button;
    }
}
