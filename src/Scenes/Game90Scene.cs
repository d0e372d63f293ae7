using Galnevio;
using UnityEngine;
using UnityEngine.UI;
using static MainScene;

/// <summary>
/// Triple Chance (TC1): the root "Game90" with a Canvas, its only child the game object "Game90"
/// holding Game and its board. Game.Init makes the seats from the prefabs under the inactive "Prefabs".
/// </summary>
public static class Game90Scene
{
    public static void Build()
    {
        GameObject root = new GameObject("Game90");
        root.AddComponent<Canvas>();
        GameObject gameObj = Child(root.transform, "Game90");
        Game game = gameObj.AddComponent<Game>();
        Transform g = gameObj.transform;
        Transform prefabs = GameJJ_PSScene.Prefabs(g);

        game.singleBetSlotPrefab = Seat<UISetup>(prefabs, "SingleSeat");
        game.doubleBetSlotPrefab = Seat<UISetup>(prefabs, "DoubleSeat");
        game.tripleBetSlotPrefab = Seat<UISetup>(prefabs, "TripleSeat");
        game.betSlotInfoPrefab = BetSlotInfo(prefabs, "BetSlotInfo");
        game.betSlotInfoRPrefab = BetSlotInfo(prefabs, "BetSlotInfoR");
        game.singleBetContainer = Board(g, "singleBetContainer", 10, 200, 0);
        game.doubleBetContainer = Board(g, "doubleBetContainer", 10, 200, -200);

        // Seat containers "000Pan".."900Pan" of the ten triple tabs, each with its "InnerFrame".
        GameObject rightPanel = Child(g, "RightPanel");
        tripleNumberPanelSwitch tabs = rightPanel.AddComponent<tripleNumberPanelSwitch>();
        tabs.tabs = new GameObject[10];
        Transform tabButtons = Child(g, "Tabs").transform;
        for (int i = 0; i < 10; i++)
        {
            int tab = i;
            tabs.tabs[i] = Child(rightPanel.transform, (i * 100).ToString("000") + "Pan");
            Board(tabs.tabs[i].transform, "InnerFrame", 10, 1400, -200);
            tabs.tabs[i].SetActive(i == 0);
            NewButton(tabButtons, "Tab" + i, null).onClick.AddListener(() => tabs.panSwitcher(tab));
        }
        game.rightPanel = rightPanel;
        game.tripleBetContainer = rightPanel;

        // A row or column button stakes the current chip on its ten seats; the triple ones on the shown tab.
        Transform doubleRows = Child(g, "DoubleRows").transform, doubleCols = Child(g, "DoubleCols").transform;
        Transform tripleRows = Child(g, "TripleRows").transform, tripleCols = Child(g, "TripleCols").transform;
        for (int i = 0; i < 10; i++)
        {
            string n = i.ToString();
            NewButton(doubleRows, "Row" + n, null).onClick.AddListener(() => game.SendBetArrayRequest(2, true, 0, n, game.OnError));
            NewButton(doubleCols, "Col" + n, null).onClick.AddListener(() => game.SendBetArrayRequest(2, false, 0, n, game.OnError));
            NewButton(tripleRows, "Row" + n, null).onClick.AddListener(() => game.SendBetArrayRequest(3, true, GameController.Instance.tripleBetTabIndex, n, game.OnError));
            NewButton(tripleCols, "Col" + n, null).onClick.AddListener(() => game.SendBetArrayRequest(3, false, GameController.Instance.tripleBetTabIndex, n, game.OnError));
        }

        // Random-bet buttons by the number of seats they stake: 5..75 on the double board, 5..100 on the shown triple tab.
        game.secLeftRandom = RandomButtons(Child(g, "DoubleRandom").transform, new[] { 5, 10, 15, 20, 25, 50, 75 });
        game.secRightRandom = RandomButtons(Child(g, "TripleRandom").transform, new[] { 5, 10, 15, 20, 25, 50, 100 });
        game.randSpritesDisabled = new Sprite[8];
        game.randSpritesEnabled = new Sprite[8];

        game.clearBtn = NewButton(g, "clearBtn", null);
        game.rebetBtn = NewButton(g, "rebetBtn", null);
        game.doubleUpBtn = NewButton(g, "doubleUpBtn", null);
        game.infoBtn = NewButton(g, "infoBtn", null);
        game.infoBtn.gameObject.AddComponent<Animator>();

        game.selectedChip = ChipRow(g);

        GameObject wheel = Child(g, "Wheel");
        wheel.AddComponent<Wheel>();
        foreach (string ring in new[] { "outerWheel", "midWheel", "innerWheel" })
            Child(wheel.transform, ring).AddComponent<SpinWheelnew>();
        game.wheel = wheel;

        GameObject highlight = Child(g, "Highlight");
        Highlight marks = highlight.AddComponent<Highlight>();
        marks.outerHighlight = Mark(highlight.transform, "Outer");
        marks.midHighlight = Mark(highlight.transform, "Mid");
        marks.innerHighlight = Mark(highlight.transform, "Inner");
        game.highlight = highlight;

        // The last six draws: three digits at 0-5, their last two at 6-11, their last one at 12-17.
        game.gamePlayHis = HistoryTexts(g, "His", 18, game.GameHistoryItemClicked);

        game.infoPanel = NewInfoPanel(g);
    }

    /// <summary>
    /// A seat: its number label as child 0; the input field and the chips text come as placeholders.
    /// </summary>
    internal static GameObject Seat<T>(Transform parent, string name) where T : Component
    {
        GameObject seat = Child(parent, name);
        seat.AddComponent<Image>();
        seat.AddComponent<Button>();
        seat.AddComponent<T>();
        GameObject number = Child(seat.transform, "Number");
        number.AddComponent<Text>();
        number.AddComponent<Outline>();
        return seat;
    }

    /// <summary>
    /// The history texts prefix + "0" .. under "History"; a click shows the draw in the info panel.
    /// </summary>
    internal static Text[] HistoryTexts(Transform game, string prefix, int count, System.Action<string> clicked)
    {
        Transform history = Child(game, "History").transform;
        Text[] items = new Text[count];
        for (int i = 0; i < count; i++)
        {
            Text item = Label(history, prefix + i, string.Empty);
            item.gameObject.AddComponent<Button>().onClick.AddListener(() => clicked(item.text));
            items[i] = item;
        }
        return items;
    }

    static GameObject BetSlotInfo(Transform parent, string name)
    {
        GameObject info = Child(parent, name);
        foreach (string text in new[] { "NumberTxt", "PlayForTxt", "WinTxt" })
            Child(info.transform, text).AddComponent<Text>();
        return info;
    }

    static Button[] RandomButtons(Transform parent, int[] seats)
    {
        Button[] buttons = new Button[seats.Length];
        for (int i = 0; i < seats.Length; i++)
            buttons[i] = NewButton(parent, "Random" + seats[i], null);
        return buttons;
    }

    // A wheel's mark: child 0 shows the drawn digit.
    internal static GameObject Mark(Transform parent, string name)
    {
        GameObject mark = Child(parent, name);
        Child(mark.transform, "Digit").AddComponent<Text>();
        return mark;
    }

    /// <summary>
    /// The chips "Chip1" .. "Chip1000", each a HoverButton with its face as child 0.
    /// </summary>
    internal static GameObject[] ChipRow(Transform game)
    {
        int[] chips = { 1, 5, 10, 50, 100, 500, 1000 };
        Transform chipRow = Child(game, "Chips").transform;
        GameObject[] row = new GameObject[chips.Length];
        for (int i = 0; i < chips.Length; i++)
        {
            row[i] = Child(chipRow, "Chip" + chips[i]);
            row[i].AddComponent<HoverButton>().chips = chips[i];
            Child(row[i].transform, "Face");
        }
        return row;
    }
}
