using UnityEngine;
using UnityEngine.UI;
using static MainScene;
using static Game90Scene;

/// <summary>
/// Double Chance (DC1): the root "GameDC" with a Canvas, its only child the game object "GameDC"
/// holding GameDC and its board. Spin 2 Win, Double Chance Pro and Andar Bahar build it through Build&lt;T&gt;.
/// </summary>
public static class GameDCScene
{
    public static void Build()
    {
        Build<GameDC>("GameDC");
    }

    /// <summary>
    /// The Double Chance board under a root and game object named after the scene, with T as its game.
    /// </summary>
    public static void Build<T>(string scene) where T : GameDC
    {
        GameObject root = new GameObject(scene);
        root.AddComponent<Canvas>();
        GameObject gameObj = Child(root.transform, scene);
        T game = gameObj.AddComponent<T>();
        Transform g = gameObj.transform;
        Transform prefabs = GameJJ_PSScene.Prefabs(g);

        game.singleBetSlotPrefab = Seat<ButtonDC>(prefabs, "SingleSeat");
        game.doubleBetSlotPrefab = Seat<ButtonDC>(prefabs, "DoubleSeat");
        game.singleBetContainer = Board(g, "singleBetContainer", 10, 200, 0);
        game.doubleBetContainer = Board(g, "doubleBetContainer", 10, 200, -200);
        game.betSlotInfoPrefab = Child(prefabs, "BetSlotInfo");
        foreach (string text in new[] { "NumberTxt", "PlayForTxt", "WinTxt" })
            Child(game.betSlotInfoPrefab.transform, text).AddComponent<Text>();
        game.winDialogPrefab = Child(prefabs, "WinDialog");
        game.winDialogPrefab.AddComponent<WinDialog>();
        game.windialog2X = Child(g, "WinDialog2X");
        game.windialog2X.AddComponent<Windialog2X>();

        // Random-bet buttons by the number of seats they stake on the double board.
        Transform random = Child(g, "DoubleRandom").transform;
        int[] seats = { 5, 10, 15, 20, 25, 50, 75 };
        game.secLeftRandom = new Button[seats.Length];
        for (int i = 0; i < seats.Length; i++)
            game.secLeftRandom[i] = NewButton(random, "Random" + seats[i], null);
        game.randSpritesDisabled = new Sprite[8];
        game.randSpritesEnabled = new Sprite[8];

        // A row or column button stakes the current chip on its ten seats of the double board.
        Transform rows = Child(g, "DoubleRows").transform, cols = Child(g, "DoubleCols").transform;
        for (int i = 0; i < 10; i++)
        {
            string n = i.ToString();
            NewButton(rows, "Row" + n, null).onClick.AddListener(() => game.SendBetArrayRequest(2, true, 0, n, game.OnError));
            NewButton(cols, "Col" + n, null).onClick.AddListener(() => game.SendBetArrayRequest(2, false, 0, n, game.OnError));
        }

        game.clearBtn = NewButton(g, "clearBtn", null);
        game.rebetBtn = NewButton(g, "rebetBtn", null);
        game.doubleUpBtn = NewButton(g, "doubleUpBtn", null);
        game.infoBtn = NewButton(g, "infoBtn", null);
        game.infoBtn.gameObject.AddComponent<Animator>();

        game.selectedChip = ChipRow(g);

        GameObject wheel = Child(g, "Wheel");
        wheel.AddComponent<WheelDC>();
        Child(wheel.transform, "midWheel").AddComponent<SpinWheelnew>();
        Child(wheel.transform, "innerWheel").AddComponent<SpinWheelnew>();
        game.wheel = wheel;

        GameObject highlight = Child(g, "Highlight");
        HighlightDC marks = highlight.AddComponent<HighlightDC>();
        marks.midHighlight = Mark(highlight.transform, "Mid");
        marks.innerHighlight = Mark(highlight.transform, "Inner");
        game.highlight = highlight;

        // The last ten draws: both digits at 0-9, the last digit at 10-19.
        game.gamePlayHis = HistoryTexts(g, "His", 20, game.GameHistoryItemClicked);

        game.infoPanel = NewInfoPanel(g);
    }
}
