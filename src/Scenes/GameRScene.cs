using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static MainScene;

/// <summary>
/// The Jeeto VIP 36 (RT1) scene "GameR": a Canvas root whose child 0 is the GameR object with its
/// board: number seats "0".."37" (37 is double zero) found by name, group seats named by their key,
/// chips, wheel, result, history, info panel and win dialog.
/// </summary>
public static class GameRScene
{
    static readonly int[] chipValues = { 10, 50, 100, 500, 1000, 5000 };

    public static void Build()
    {
        GameObject root = new GameObject("GameR");
        root.AddComponent<Canvas>();
        GameObject gameObj = Child(root.transform, "GameR");
        GameR game = gameObj.AddComponent<GameR>();
        Transform g = gameObj.transform;

        game.version = Label(g, "Version", string.Empty);
        game.txtRoomID = Label(g, "RoomID", string.Empty);
        game.balanceTxt = Label(g, "Balance", string.Empty);
        game.txtInPlay = Label(g, "InPlay", string.Empty);
        game.TimerImage = Add<Image>(g, "Timer");
        game.TimerTxt = Label(game.TimerImage.transform, "Text", string.Empty);
        game.TimerAnimImage = Add<Image>(g, "TimerBlink");
        game.instructionPanel = Child(g, "Instruction");
        game.txtMsg = Label(game.instructionPanel.transform, "Message", string.Empty);
        // DisableUI hides the result's parent; the win tray is the win number image's parent.
        game.Result = Label(Child(g, "ResultPanel").transform, "Result", string.Empty);
        game.winNumberI = Add<Image>(Child(g, "WinImageTray").transform, "WinNumber");
        game.winImages = new Sprite[38];
        game.winNameText = Label(g, "WinName", "WIN");
        game.winText = Label(g, "Win", string.Empty);
        game.ButtonBlocker = Add<Image>(g, "Blocker");

        // HoverButton (RT1) turns each chip's child 1 and hides its own highlight.
        Transform chips = Child(g, "Chips").transform;
        game.selectedChip = new GameObject[chipValues.Length];
        for (int i = 0; i < chipValues.Length; i++)
        {
            GameObject chip = Child(chips, "Chip" + chipValues[i]);
            Label(chip.transform, "Value", chipValues[i].ToString());
            Child(chip.transform, "Spin");
            HoverButton hover = chip.AddComponent<HoverButton>();
            hover.chips = chipValues[i];
            hover.dummyChipHighliht = Child(chip.transform, "Highlight").transform;
            game.selectedChip[i] = chip;
        }
        game.chipHightLight = Child(g, "ChipHighlight").transform;

        // BetButtons[n] is seat n; the win marker moves under the container's parent. The seats stand
        // as on the table, away from the origin where the other buttons are: 00 above 0 at the left,
        // each by one and a half rows, then 1 to 36 in columns of three from the bottom. An arrow key
        // goes by these positions.
        Transform board = Child(g, "Board").transform;
        game.buttonContainer = Child(board, "Numbers").transform;
        game.BetButtons = new Button[38];
        for (int n = 0; n < 38; n++)
        {
            GameObject seat = Child(game.buttonContainer, n.ToString());
            BetButton bet = seat.AddComponent<BetButton>();
            bet.inputField = Add<InputField>(seat.transform, "Input");
            bet.chipsTxt = Label(seat.transform, "Chips", string.Empty);
            game.BetButtons[n] = seat.AddComponent<Button>();
            if (n == 0 || n == 37)
                seat.transform.localPosition = new Vector3(100, n == 0 ? -250 : -150);
            else
                seat.transform.localPosition = new Vector3(200 + 100 * ((n - 1) / 3), -300 + 100 * ((n - 1) % 3));
        }
        game.winMarker = Child(board, "WinMarker");

        Transform groups = Child(board, "Groups").transform;
        for (int c = 0; c < 3; c++)
        {
            Group(groups, "C" + (c + 1), ButtonConnecter.GroupBetType.C1 + c, Enumerable.Range(0, 12).Select(i => 3 * i + c + 1));
            Group(groups, "R" + (c + 1), ButtonConnecter.GroupBetType.R1 + c, Enumerable.Range(12 * c + 1, 12));
        }
        Group(groups, "1to18", ButtonConnecter.GroupBetType.FH, Enumerable.Range(1, 18));
        Group(groups, "19to36", ButtonConnecter.GroupBetType.SH, Enumerable.Range(19, 18));
        Group(groups, "RED", ButtonConnecter.GroupBetType.RED, game.redButtonID.Select(int.Parse));
        Group(groups, "BLACK", ButtonConnecter.GroupBetType.BLACK, game.blackButtonID.Select(int.Parse));
        Group(groups, "ODD", ButtonConnecter.GroupBetType.ODD, Enumerable.Range(0, 18).Select(i => 2 * i + 1));
        Group(groups, "EVEN", ButtonConnecter.GroupBetType.EVEN, Enumerable.Range(1, 18).Select(i => 2 * i));
        // Inside groups, named by their seats: splits, streets, corners, six lines, 0-00 and 0-00-1-2-3.
        for (int n = 1; n <= 36; n++)
        {
            if (n <= 33) Group(groups, n, n + 3);
            if (n % 3 != 0) Group(groups, n, n + 1);
            if (n % 3 == 1) Group(groups, n, n + 1, n + 2);
            if (n % 3 != 0 && n <= 32) Group(groups, n, n + 1, n + 3, n + 4);
            if (n % 3 == 1 && n <= 31) Group(groups, n, n + 1, n + 2, n + 3, n + 4, n + 5);
        }
        Group(groups, 0, 37);
        Group(groups, 0, 37, 1, 2, 3);

        game.gamePlayHis = Game90Scene.HistoryTexts(g, "H", 10, game.GameHistoryItemClicked);

        game.wheel = Child(g, "Wheel");
        game.wheel.AddComponent<WheelR1>().ball = Child(game.wheel.transform, "Ball").transform;
        game.spinWheelCtrl = Child(game.wheel.transform, "NumberRing");
        game.spinWheelCtrl.AddComponent<SpinWheelRoulette>();

        game.infoPanel = NewInfoPanel(g);

        game.winDialog = Child(g, "WinDialog").AddComponent<WindialogR>();
        game.winDialog.winTxt = Label(game.winDialog.transform, "Win", string.Empty);

        // GameR.Init adds the listeners of these; the mute button's child 0 is its label.
        game.clearBtn = NewButton(g, "ClearButton", "CLEAR");
        game.repeatBtn = NewButton(g, "RepeatButton", "REPEAT");
        game.doubleBtn = NewButton(g, "DoubleButton", "DOUBLE");
        game.infoBtn = NewButton(g, "InfoButton", "INFO");
        game.refreshBtn = NewButton(g, "RefreshButton", "REFRESH");
        game.muteBtn = NewButton(g, "MuteButton", "Sound On");
        NewButton(g, "WebsiteButton", "WEBSITE").onClick.AddListener(game.OpenUrl);
    }

    static void Group(Transform parent, params int[] seats)
    {
        Group(parent, string.Join("-", seats), ButtonConnecter.GroupBetType.C1, seats);
    }

    /// <summary>
    /// A group seat named by its key, covering the given number seats; its chips show once bet.
    /// </summary>
    static void Group(Transform parent, string name, ButtonConnecter.GroupBetType type, IEnumerable<int> seats)
    {
        ButtonConnecter group = Add<ButtonConnecter>(parent, name);
        group._groupBetTypes = type;
        group.ConnectButtons = seats.Select(s => s.ToString()).ToArray();
        group.chipsTxt = Label(group.transform, "Chips", string.Empty);
        group.chipsTxt.gameObject.SetActive(false);
    }
}
