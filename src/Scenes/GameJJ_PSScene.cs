using UnityEngine;
using UnityEngine.UI;
using static MainScene;

/// <summary>
/// The Jeeto Joker scene (room JJ1): GameJoker on "GameJJ_PS" under the Canvas root. Seats "00" ..
/// "23" are named value (K, Q, J) then suit (H, D, C, S); the rows "AH" .. "AS" cover a suit, the
/// columns "AK", "AQ", "AJ" a value. The helpers here also build the 16 Cards and 52 Cards scenes.
/// </summary>
public static class GameJJ_PSScene
{
    internal static readonly string[] suits = { "H", "D", "C", "S" };

    public static void Build()
    {
        string[] values = { "K", "Q", "J" };
        GameJoker game = Root("GameJJ_PS").AddComponent<GameJoker>();
        Transform g = game.transform;

        game.Balance = Label(g, "Balance", string.Empty);
        game.txtRoomID = Label(g, "RoomID", string.Empty);
        game.txtTimer = Label(g, "Timer", string.Empty);
        game.txtInPlay = Label(g, "InPlay", string.Empty);
        game.winTxt = Label(g, "Win", string.Empty);
        game.instructionPanel = Add<InstructionPanel>(g, "Message");
        game.txtMsg = Label(game.instructionPanel.transform, "Text", string.Empty);
        game.selectedChip = Chips(g);
        game.secLeftRandom = RandomButtons(g, 4, 6, 8, 10);
        game.clearBtn = NewButton(g, "ClearButton", "CLEAR");
        game.rebetBtn = NewButton(g, "RepeatButton", "REPEAT");
        game.doubleUpBtn = NewButton(g, "DoubleButton", "DOUBLE");
        game.infoBtn = NewButton(g, "InfoButton", "INFO");
        game.infoPanel = NewInfoPanel(g);
        game.chipVPrefab = ChipValue(Prefabs(g));

        Transform board = Child(g, "Board").transform;
        game.betButtonContainer = Board(board, "Seats", suits.Length, 200, -200).transform;
        game.rowButtonPanel = Child(board, "Rows").transform;
        game.columnButtonPanel = Child(board, "Columns").transform;
        for (int v = 0; v < values.Length; v++)
            for (int s = 0; s < suits.Length; s++)
            {
                ButtonJJ seat = Add<ButtonJJ>(game.betButtonContainer, v + "" + s);
                seat.inputField = Add<InputField>(seat.transform, "Amount");
                CardSeat(seat.transform);
            }
        for (int s = 0; s < suits.Length; s++)
            Add<GroupButtonJJ>(game.rowButtonPanel, "A" + suits[s]).ConnectButtons = new[] { "0" + s, "1" + s, "2" + s };
        for (int v = 0; v < values.Length; v++)
            Add<GroupButtonJJ>(game.columnButtonPanel, "A" + values[v]).ConnectButtons = new[] { v + "0", v + "1", v + "2", v + "3" };

        game.wheel = Wheel<WheelJJ>(g, values.Length);
        game.highlight = Add<HighLightJJ>(g, "Highlight").gameObject;
        game.Result = CardResult(g);
        game.CardValueI = Sprites(values);
        game.CardSuiteI = Sprites(suits);
        game.gamePlayHis = History(g, game.GameHistoryItemClicked);
    }

    /// <summary>
    /// The scene root named after the scene, with a Canvas, and its child 0, the game object of the
    /// same name.
    /// </summary>
    internal static GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        root.AddComponent<Canvas>();
        return Child(root.transform, name);
    }

    internal static Transform Prefabs(Transform game)
    {
        GameObject prefabs = Child(game, "Prefabs");
        prefabs.SetActive(false);
        return prefabs.transform;
    }

    /// <summary>
    /// The chip overlay the games put on each seat: an image with its text as child 0.
    /// </summary>
    internal static GameObject ChipValue(Transform parent)
    {
        GameObject chip = Child(parent, "ChipValue");
        chip.AddComponent<Image>();
        Label(chip.transform, "Text", string.Empty);
        return chip;
    }

    /// <summary>
    /// A card seat's Button, which a click selects and the arrow keys reach, and its child 1: the
    /// card image that flashes when its seat is drawn.
    /// </summary>
    internal static void CardSeat(Transform seat)
    {
        seat.gameObject.AddComponent<Button>();
        Add<Image>(seat, "Card").gameObject.AddComponent<SpriteChangeJJ>();
    }

    /// <summary>
    /// The chips, one a value; each holds its value as child 0.
    /// </summary>
    internal static GameObject[] Chips(Transform game)
    {
        int[] values = { 10, 50, 100, 500, 1000, 5000 };
        Transform chips = Child(game, "Chips").transform;
        GameObject[] selected = new GameObject[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            HoverButton chip = Add<HoverButton>(chips, "Chip" + values[i]);
            chip.chips = values[i];
            Label(chip.transform, "Text", values[i].ToString());
            selected[i] = chip.gameObject;
        }
        return selected;
    }

    internal static Button[] RandomButtons(Transform game, params int[] counts)
    {
        Transform random = Child(game, "Random").transform;
        Button[] buttons = new Button[counts.Length];
        for (int i = 0; i < counts.Length; i++)
            buttons[i] = NewButton(random, "Random" + counts[i], counts[i].ToString());
        return buttons;
    }

    /// <summary>
    /// The wheel with its turning rings "outerWheel" (values) and "midWheel" (suits).
    /// </summary>
    internal static GameObject Wheel<T>(Transform game, int valueCount) where T : WheelJJ
    {
        T wheel = Add<T>(game, "Wheel");
        wheel.powerValSprite = Sprites("1X", "2X", "3X", "4X");
        Add<SpinWheelnew>(wheel.transform, "outerWheel").numberOfSegments = valueCount;
        Add<SpinWheelnew>(wheel.transform, "midWheel").numberOfSegments = suits.Length;
        return wheel.gameObject;
    }

    /// <summary>
    /// The drawn card: its value image as child 0 and its suit image as child 1.
    /// </summary>
    internal static Transform CardResult(Transform game)
    {
        Transform result = Child(game, "Result").transform;
        Add<Image>(result, "Value");
        Add<Image>(result, "Suit");
        return result;
    }

    /// <summary>
    /// Ten history slots "H0" .. "H9", newest first: value image, suit image and bonus badge as
    /// children 0 to 2. A click opens the info panel's history on the slot.
    /// </summary>
    internal static Transform[] History(Transform game, System.Action<string> clicked)
    {
        Transform history = Child(game, "History").transform;
        Transform[] slots = new Transform[10];
        for (int i = 0; i < slots.Length; i++)
        {
            string item = i.ToString();
            Button slot = NewButton(history, "H" + i, null);
            slot.gameObject.AddComponent<Animator>();
            slot.onClick.AddListener(() => clicked(item));
            Add<Image>(slot.transform, "Value");
            Add<Image>(slot.transform, "Suit");
            Add<Image>(slot.transform, "Bonus");
            slots[i] = slot.transform;
        }
        return slots;
    }

    internal static Sprite[] Sprites(params string[] names)
    {
        Sprite[] sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
            sprites[i] = new Sprite { name = names[i] };
        return sprites;
    }
}
