/*
 * Builds the 16 Cards scene in code, with helpers from GameJJ_PSScene and MainScene through the
 * static imports. A GameJoker16C on the "Game16C" root first gets its labels, chips, buttons, info
 * panel and prefabs. Then the board gets one ButtonSC seat per value and suit, and a GroupButtonSC
 * per suit row and per value column. Last come the wheel, highlight, result and history. Each
 * group's ConnectButtons lists the seat names it covers, so they must match the names the seat
 * loop gives.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameJJ_PSScene;
using static MainScene;

/// <summary>
/// The 16 Cards scene (room SC1): GameJoker16C on "Game16C" under the Canvas root. Seats "00" ..
/// "33" are named value (A, K, Q, J) then suit (H, D, C, S); the rows "AH" .. "AS" cover a suit,
/// the columns "AA" .. "AJ" a value.
/// </summary>
public static class Game16CScene
{
    public static void Build()
    {
        string[] values = { "A", "K", "Q", "J" };
        GameJoker16C game = Root("Game16C").AddComponent<GameJoker16C>();
        Transform g = game.transform;
        Transform prefabs = Prefabs(g);

        game.Balance = Label(g, "Balance", string.Empty);
        game.txtRoomID = Label(g, "RoomID", string.Empty);
        game.txtTimer = Label(g, "Timer", string.Empty);
        Add<Timer>(g, "Clock");
        game.txtInPlay = Label(g, "InPlay", string.Empty);
        game.winTxt = Label(g, "Win", string.Empty);
        game.instructionPanel = Add<InstructionPanel>(g, "Message");
        // The text is a child of the panel, so it hides and shows with it.
        game.txtMsg = Label(game.instructionPanel.transform, "Text", string.Empty);
        game.selectedChip = Chips(g);
        game.secLeftRandom = RandomButtons(g, 4, 6, 8, 10);
        game.clearBtn = NewButton(g, "ClearButton", "CLEAR");
        game.rebetBtn = NewButton(g, "RepeatButton", "REPEAT");
        game.doubleUpBtn = NewButton(g, "DoubleButton", "DOUBLE");
        game.infoBtn = NewButton(g, "InfoButton", "INFO");
        game.infoPanel = NewInfoPanel(g);
        game.chipVPrefab = ChipValue(prefabs);
        game.winDialogPrefab = Add<WinDialog>(prefabs, "WinDialog").gameObject;
        game.windialog2X = Add<Windialog2X>(g, "WinDialog2X").gameObject;

        Transform board = Child(g, "Board").transform;
        game.betButtonContainer = Board(board, "Seats", suits.Length, 200, -200).transform;
        game.rowButtonPanel = Child(board, "Rows").transform;
        game.columnButtonPanel = Child(board, "Columns").transform;
        for (int v = 0; v < values.Length; v++)
            for (int s = 0; s < suits.Length; s++)
            {
                // The empty string makes this a string join: v = 1, s = 2 gives "12". Without it
                // the ints would add to 3.
                ButtonSC seat = Add<ButtonSC>(game.betButtonContainer, v + "" + s);
                seat.gameObject.AddComponent<Image>();
                seat.inputField = Add<InputField>(seat.transform, "Amount");
                CardSeat(seat.transform);
            }
        for (int s = 0; s < suits.Length; s++)
            Add<GroupButtonSC>(game.rowButtonPanel, "A" + suits[s]).ConnectButtons = new[] { "0" + s, "1" + s, "2" + s, "3" + s };
        for (int v = 0; v < values.Length; v++)
            Add<GroupButtonSC>(game.columnButtonPanel, "A" + values[v]).ConnectButtons = new[] { v + "0", v + "1", v + "2", v + "3" };

        game.wheel = Wheel<WheelSC>(g, values.Length);
        game.highlight = Add<HighLightSC>(g, "Highlight").gameObject;
        game.Result = CardResult(g);
        // The sprites are built from the same arrays whose indexes make up the seat names.
        game.CardValueI = Sprites(values);
        game.CardSuiteI = Sprites(suits);
        game.gamePlayHis = History(g, game.GameHistoryItemClicked);
    }
}
