/*
 * Runs the client side of a card-wheel betting round in Unity, showing balance, timer, history and
 * results. UpdateInitResponse and UpdateResetResponse set gameTime and start StartCountdown, which
 * moves gameState from COUNTDOWN to STOP_BETTING at five seconds and to STOP_COUNTDOWN at zero.
 * During COUNTDOWN the bet methods validate, charge the shared GameController balance, add to
 * inPlay and record stakes in seatBetDict and groupBetDict; the stop-betting response sends them
 * all through SendAllBetRequest. UpdateLuckyResponse waits for gameTime to hit zero, then spins
 * both wheels to the two-digit lucky number and plays the win sequence.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;

/// <summary>
/// Implements GameCentre. Init reads many Inspector references, including wheel, the three button
/// panels, selectedChip, secLeftRandom, highlight, betSlotInfoLayer and both win dialogs, so those
/// must be assigned before it runs.
/// </summary>
public class GameJoker16C : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Value of the selected chip. Single, group, array and random bets each add this amount per
    /// seat, and Init and Reset take it from selectedChip[0].
    /// </summary>
    [HideInInspector] public int curChip { get; set; }
    /// <summary>
    /// Set in Init from the wheel's children named outerWheel and midWheel. Index 0 turns to the
    /// first digit of a lucky number and index 1 to the second.
    /// </summary>
    [HideInInspector] public GameObject spinWheelCtrl0, spinWheelCtrl1;
    [HideInInspector] public SpinWheelnew spinScriptCS0, spinScriptCS1;
    /// <summary>
    /// Round phase. Every bet-placing method acts only in COUNTDOWN, and StartCountdown keeps
    /// looping only while it is COUNTDOWN or STOP_BETTING.
    /// </summary>
    private GameState gameState;
    /// <summary>
    /// Client-side total staked this round. Bet paths add to it and refund paths subtract from it,
    /// normally paired with the opposite change to GameController.Instance.balance.
    /// </summary>
    public int inPlay { get; set; }
    /// <summary>
    /// Seconds left in the round. StartCountdown takes one off per second, UpdateGameTimer clamps
    /// it at 0, and WaitForGameOver blocks until it reaches 0.
    /// </summary>
    private int gameTime;
    public int gameTimeR { get { return gameTime; } set { gameTime = value; } }
    /// <summary>
    /// True only in COUNTDOWN, the same phase the bet methods require.
    /// </summary>
    public bool bettingOpen { get { return gameState == GameState.COUNTDOWN; } }
    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }
    /// <summary>
    /// Returns null when Result is unassigned or destroyed, since Unity's object test is false in
    /// both cases.
    /// </summary>
    public Transform GetResult() { Transform resultTransform = null; if (Result) { resultTransform = this.Result.transform; } return resultTransform; }

    public GameObject betSlotInfoLayer;
    public Button clearBtn, rebetBtn, infoBtn, doubleUpBtn;
    public Sprite BtnEnabled;
    public GameObject wheel, highlight;
    private Animator infoAnimator;
    public Text txtInPlay, winTxt, winNameTxt, txtTimer, txtMsg, txtRoomID;
    public Image ButtonBlocker, ButtonBlocker2;
    public Transform Result;
    public GameObject scoreCadAnim;
    /// <summary>
    /// History slots. Each slot needs child 0 (value image), child 1 (suit image) and child 2
    /// (multiplier badge). UpdateGamePlayHistory writes slot i from spin history entry i, and
    /// ClearHistory blanks ten of them.
    /// </summary>
    public Transform[] gamePlayHis;
    /// <summary>
    /// Indexed by the digits of a result string: the first digit picks from CardValueI and the
    /// second from CardSuiteI. For example, "31" shows CardValueI[3] with CardSuiteI[1].
    /// </summary>
    public Sprite[] CardSuiteI, CardValueI;
    public Sprite normalSprite, betSprite, winSprite;
    public Sprite normalPlayWinBG, wonPlayWinBG;
    public Image playWinWI;
    public GameObject winDialog { get; set; }
    public Text Balance;
    public InstructionPanel instructionPanel;
    public Transform chipHighlight;
    public GameObject[] selectedChip;
    /// <summary>
    /// Static, so shared by every instance. DisableInputFields, DisablePlay and ClrAction walk
    /// these lists to reach all seat and group buttons.
    /// </summary>
    public static List<ButtonSC> betButtons = new List<ButtonSC>();
    public static List<GroupButtonSC> grpBetButtons = new List<GroupButtonSC>();
    public Button[] secLeftRandom;
    public Sprite randSpritesDisabled;
    /// <summary>
    /// Guards the decrement and clamp of gameTime in UpdateGameTimer.
    /// </summary>
    private readonly object lock_ = new object();
    /// <summary>
    /// Server spin history keyed 0..n-1 in list order. UpdateInitResponse also uses entry 0 to set
    /// where the wheels rest.
    /// </summary>
    private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
    /// <summary>
    /// Current-round stake per seat name. Keys must be the names of seat objects, because
    /// UpdateChipsOnSeat and OnUndo find those objects by name.
    /// </summary>
    public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
    /// <summary>
    /// Stake per group key, kept apart from seat stakes. SendAllBetRequest expands each key into
    /// the seats of the group button with that name.
    /// </summary>
    public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
    /// <summary>
    /// Snapshots of the previous round's two maps. UpdateResetResponse takes them before the
    /// current maps are cleared, and Repeat restores from them.
    /// </summary>
    public Dictionary<string, int> previousBet = new Dictionary<string, int>();
    public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();
    public bool FirstGame;
    public GameObject chipVPrefab;
    public Transform rowButtonPanel, columnButtonPanel, betButtonContainer;
    public GameObject winDialogPrefab;
    public GameObject windialog2X;
    public GameObject infoPanel;
    public GameObject betChipPrefab;
    public Text currentDateT;
    public Text gameVersion;
    /// <summary>
    /// Values for the win dialog. HighlightWonNumber resets singleBetWinChips and sets
    /// totalBetWinChips from the round's total win.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }
    /// <summary>
    /// Handles to running coroutines, so a later reset or lucky response can stop the earlier one
    /// before starting a new one.
    /// </summary>
    IEnumerator countdownTimerCo, waitForGame;
    /// <summary>
    /// Seat counts for the random buttons: button i bets on sec2RandBetChips[i] seats, so the first
    /// button picks 4 seats and the fourth picks 10.
    /// </summary>
    int[] sec2RandBetChips = new int[] { 4, 6, 8, 10 };

    /// <summary>
    /// Hides the version label and the instruction panel at start and marks the first game. The
    /// label text is still filled in for when it is shown.
    /// </summary>
    void Start()
    {
        gameVersion.gameObject.SetActive(false);
        FirstGame = true;
        instructionPanel.gameObject.SetActive(false);
        UpdateGameVersion();
    }

    void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    /// <summary>
    /// Each frame in keyboard input mode, keeps seat input fields closed unless a field itself is
    /// focused, and handles shortcuts. The clock label updates in every mode.
    /// </summary>
    void Update()
    {
        if (UIManager.Instance.inputType == InputType.KEYBOARD)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                // Focus on anything other than an InputField closes every seat input field, so a
                // field stays open only while it is the selected object.
                if (!(EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>()))
                    DisableInputFields();
                // Shortcuts and arrow navigation work only during COUNTDOWN, and only while
                // something is selected, since navigation starts from the selected object.
                if (gameState == GameState.COUNTDOWN)
                {
                    UpdateKeyMapping();
                }
            }
            else
            {
                // With nothing selected, no input field may stay open either.
                DisableInputFields();
            }
        }
        // Shows the date as dd-MM-yyyy and the time on a 12-hour clock with the culture's AM/PM
        // designator. For example, 14:05:09 shows as 02:05:09 PM.
        currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
    }

    /// <summary>
    /// Arrow keys find the neighbour of the selected control through Unity's Selectable navigation
    /// and call numberSelection only when that neighbour has ButtonSC; other neighbours are
    /// ignored. The key checks are exclusive, so at most one key acts per frame.
    /// </summary>
    private void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<ButtonSC>())
                    nextSelectable.GetComponent<ButtonSC>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<ButtonSC>())
                    nextSelectable.GetComponent<ButtonSC>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<ButtonSC>())
                    nextSelectable.GetComponent<ButtonSC>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<ButtonSC>())
                    nextSelectable.GetComponent<ButtonSC>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            ClearBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            DoubleBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.R))
        {
            RepeatBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.I))
        {
            InfoBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape closes the info panel first. Only when the panel is already closed does it
            // leave the game.
            if (infoPanel.activeSelf)
                infoPanel.SetActive(false);
            else
                Quit();
        }
    }

    /// <summary>
    /// Closing is delegated to the Header component on UIManager's header.
    /// </summary>
    void Quit()
    {
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    /// <summary>
    /// Closes the input field on every registered seat button.
    /// </summary>
    public void DisableInputFields()
    {
        foreach (ButtonSC b in betButtons)
        {
            b.DisableInputField();
        }
    }

    //Events
    public void Init(string gID)
    {
        // Starts with fresh, empty stake and snapshot maps, so any data from an earlier round is
        // dropped.
        seatBetDict = new Dictionary<string, int>();
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();
        infoPanel.SetActive(false);
        // Each click listener plays a sound and then calls the same handler the keyboard shortcut
        // uses.
        this.clearBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayMusic(Music.UNDO);
            ClearBtnPressed();
        });
        this.rebetBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RepeatBtnPressed();
        });
        this.doubleUpBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            DoubleBtnPressed();
        });
        this.infoBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            InfoBtnPressed();
        });
        //to remove the win text in the play and win      
        playWinWI.sprite = normalPlayWinBG;
        // Clear, Double and Repeat start non-interactable. Within this class only Repeat is turned
        // back on, by UpdateResetResponse and ClrAction.
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        highlight.SetActive(false);
        infoAnimator = infoBtn.GetComponent<Animator>();
        // The first chip becomes the selected one: chipHighlight moves onto it and curChip takes
        // its value, matching what Reset restores.
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        selectedChip[0].GetComponent<HoverButton>().SelectChip(curChip);
        // The random buttons bet in section 5, each with its seat count from sec2RandBetChips.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 5);
        // Transform.Find returns null for a missing child, so wheel must have children named
        // outerWheel and midWheel.
        spinWheelCtrl0 = wheel.transform.Find("outerWheel")
            .gameObject;
        spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
        spinWheelCtrl1 = wheel.transform.Find("midWheel")
            .gameObject;
         spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));
 
        // Each row group button gets its own chip overlay from chipVPrefab, stored as its
        // valueChipG. The overlay image starts hidden and its label reads Play. Row, column and
        // seat overlays differ only in position and label styling.
        for (int i = 0; i < rowButtonPanel.childCount; i++)
        {
            GameObject obj = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
            obj.transform.localPosition = new Vector3(24f, -9f);
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
            rowButtonPanel.GetChild(i).GetComponent<GroupButtonSC>().valueChipG = obj;
            obj.GetComponent<Image>().enabled = false;
            obj.transform.GetChild(0).GetComponent<Text>().text = "Play";
            obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5f, -5f);
            obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5f, 5f);
            obj.transform.GetChild(0).GetComponent<Text>().color = Color.black;
        }
        for (int i = 0; i < columnButtonPanel.childCount; i++)
        {
            GameObject obj = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
            columnButtonPanel.GetChild(i).GetComponent<GroupButtonSC>().valueChipG = obj;
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
            obj.transform.localPosition = new Vector3(25f, -15f);
            obj.GetComponent<Image>().enabled = false;
            obj.transform.GetChild(0).GetComponent<Text>().text = "Play";
            obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5f, -5f);
            obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5f, 5f);
            obj.transform.GetChild(0).GetComponent<Text>().color = Color.black;
        }
        // Each seat button also has its input field closed as its overlay is attached.
        for (int i = 0; i < betButtonContainer.childCount; i++)
        {
            GameObject obj = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
            obj.transform.localPosition = new Vector3(-1f, -15f);
            betButtonContainer.GetChild(i).GetComponent<ButtonSC>().valueChipG = obj;
            betButtonContainer.GetChild(i).GetComponent<ButtonSC>().DisableInputField();
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
            obj.GetComponent<Image>().enabled = false;
            obj.transform.GetChild(0).GetComponent<Text>().text = "Play";
        }
        // One win dialog is created per Init and parented under betSlotInfoLayer. SetParent keeps
        // world scale by default, so the local scale is reset to 1 afterwards to match the layer.
        winDialog = Instantiate(winDialogPrefab);
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);
        winDialog.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Both win dialogs and the score animation start hidden.
        windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        scoreCadAnim.SetActive(false);
        ResetHighlight();
        DisableInputFields();
    }

    public void ResetHighlight()
    {
        highlight.GetComponent<HighLightSC>().Reset();
    }

    /// <summary>
    /// Shows a two-digit result as value and suit images, and an empty string hides both. For
    /// example, "31" shows CardValueI[3] and CardSuiteI[1]. A non-digit character makes Int32.Parse
    /// throw FormatException, and a one-character string makes Substring throw.
    /// </summary>
    public void UpdateResult(String number)
    {
        if (number != string.Empty)
        {
            Result.GetChild(0).GetComponent<Image>().enabled = true;
            Result.GetChild(1).GetComponent<Image>().enabled = true;
            int index = Int32.Parse(number.Substring(0, 1));
            int index2 = Int32.Parse(number.Substring(1, 1));
            Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[index];
            Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[index2];
        }
        else
        {
            Result.GetChild(0).GetComponent<Image>().enabled = false;
            Result.GetChild(1).GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Adds one click listener per random button: button i places secRandBetChips[i] random chips
    /// in the given section. secRandBetChips must therefore be at least as long as randButtons.
    /// </summary>
    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            // The value is copied into a per-iteration local because a lambda capturing the loop
            // variable i would see its final value; every button would then use the same,
            // out-of-range index.
            int randomChip = secRandBetChips[i];
            randButtons[i].onClick.AddListener(() => { RandBet(section, randomChip); });
        }
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so group buttons that are inactive at the
    /// time keep their values.
    /// </summary>
    public void ClearGroupButtonValue()
    {
        GroupButtonSC[] g = GameObject.FindObjectsOfType<GroupButtonSC>();
        foreach (GroupButtonSC s in g)
            s.clearV();
    }

    /// <summary>
    /// Asks every active group button to recompute its total. Callers use it after any change that
    /// can alter seat stakes.
    /// </summary>
    public void UpdateTotalBalanceGroup()
    {
        GroupButtonSC[] g = GameObject.FindObjectsOfType<GroupButtonSC>();
        foreach (GroupButtonSC s in g)
            s.UpdateTotalAmount();
    }

    /// <summary>
    /// Only updates the displays. Callers set GameController.Instance.balance themselves before
    /// calling.
    /// </summary>
    public void UpdateBalance(int data)
    {
        UIManager.Instance.UpdateBalance(data);
        Balance.text = data.ToString();
    }

    /// <summary>
    /// Places a random bet and warns when it fell short. FULL is silent. PARTIAL and NONE both show
    /// the not-enough-points status and alert, since at least one picked seat was left out.
    /// </summary>
    public void RandBet(int section, int randomChip)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        Galnevio.RandomBet result = GenRandomBet(section, randomChip, OnError);
        bool placed = false, partial = false;
        switch (result)
        {
            case Galnevio.RandomBet.FULL:
                placed = true;
                break;
            case Galnevio.RandomBet.PARTIAL:
                partial = true;
                placed = true;
                break;
            case Galnevio.RandomBet.NONE:
                placed = false;
                break;
        }

        if ((!placed) || (partial))
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
    }

    /// <summary>
    /// Turns a validation exception into UI. MaxLimitReachedException shows the max-limit text; any
    /// other exception, NotEnoughCoinsException included, shows the not-enough-points text and
    /// alert.
    /// </summary>
    public void OnError(Exception e)
    {
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
        }
        else
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
    }

    /// <summary>
    /// Gives every random button the disabled sprite without changing whether it is interactable.
    /// </summary>
    public void OnClearLeftRandom()
    {
        int count = 0;
        foreach (Button b in secLeftRandom)
        {
            b.GetComponent<Image>().sprite = randSpritesDisabled;
            count++;
        }
    }

    /// <summary>
    /// GameObject.Find matches only active objects by name, so an inactive seat returns null.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Plays the win animation, through its second child, on the board cell named after the
    /// result's first two characters; "31" animates the cell named "31". A positive totalWin also
    /// shows the win message and coin animation and schedules the win dialog. In every case the
    /// optional second blocker lifts and the header close button and Info are re-enabled.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        singleBetWinChips = 0;
        totalBetWinChips = 0;

        string firstChar = number.Substring(0, 1);
        string secondChar = number.Substring(1, 1);

        GameObject block = GameObject.Find(firstChar+secondChar);
        block.transform.GetChild(1).GetComponent<SpriteChangeJJ>().PlayAnimation();
        totalBetWinChips = totalWin;
        if (totalBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            SwitchSpritePlayWin(true);
            AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
            UIManager.Instance.ShowBalanceCoinAnim();
            StartCoroutine(winHighLight(totalWin, number));
        }
        if (ButtonBlocker2)
        {
            ButtonBlocker2.gameObject.SetActive(false);
        }
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        EnablePlayButton(ButtonType.INFO, true);
    }

    /// <summary>
    /// Switches the play/win panel between win styling (won sprite, black tint, green text, label
    /// shown) and normal styling. The normal branch leaves the label's visibility to
    /// EnableWinLabel.
    /// </summary>
    public void SwitchSpritePlayWin(bool b)
    {
        if (b)
        {
            playWinWI.sprite = wonPlayWinBG;
            playWinWI.color = Color.black;
            winTxt.color = Color.green;
            winTxt.gameObject.SetActive(true);
            winNameTxt.color = Color.green;
        }
        else
        {
            playWinWI.color = Color.white;
            winTxt.color = Color.black;
            winNameTxt.color = Color.black;
            playWinWI.sprite = normalPlayWinBG;
        }
    }

    /// <summary>
    /// Shows the win dialog four seconds after the winning cell is highlighted.
    /// </summary>
    IEnumerator winHighLight(int totalWin, string number)
    {
        yield return new WaitForSeconds(4f);
        ShowWinDialog();
    }

    /// <summary>
    /// A powerSpinValue above 1 uses the multiplier dialog with that value, for example 2 for a
    /// doubled spin. Otherwise the normal dialog shows the total, single and double win chips.
    /// Either dialog is closed seven seconds later.
    /// </summary>
    public void ShowWinDialog()
    {
        if (powerSpinValue > 1)
        {
            Windialog2X p = windialog2X.GetComponent<Windialog2X>();
            p.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
            p.EnableDialog(true);
        }
        else
        {
            WinDialog p = winDialog.GetComponent<WinDialog>();
            p.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), string.Empty);
            p.EnableDialog(true);
        }
        Invoke("CloseWinDialog", 7f);
    }

    /// <summary>
    /// Chooses the dialog by powerSpinValue at the time of the call, the same test ShowWinDialog
    /// uses.
    /// </summary>
    public void CloseWinDialog()
    {
        if (powerSpinValue > 1)
        {
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        }
        else
        {
            winDialog.GetComponent<WinDialog>().EnableDialog(false);
        }
    }

    /// <summary>
    /// Enabling also sets the BtnEnabled sprite on Clear, Double and Repeat; disabling only turns
    /// off interactable and leaves the sprite as it is. Info only toggles interactable.
    /// </summary>
    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case ButtonType.CLEAR:
                if (enable)
                {
                    clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                }
                clearBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:
                if (enable)
                {
                    doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                }
                doubleUpBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:
                if (enable)
                {
                    rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                }
                rebetBtn.interactable = enable;
                break;
        }
    }

    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Hides the first history slot's image and stops its Animator, then shows scoreCadAnim in its
    /// place.
    /// </summary>
    public void EnableScoreAnim()
    {
        gamePlayHis[0].GetComponent<Image>().enabled = false;
        gamePlayHis[0].GetComponent<Animator>().enabled = false;
        scoreCadAnim.SetActive(true);
    }

    /// <summary>
    /// Only two-character entries are drawn; an empty one blanks the slot. bonus 0 or 1 hides the
    /// multiplier badge; any other value picks powerValSprite[bonus - 1], so bonus 2 uses index 1.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus)
    {
        if (data.Length == 2)
        {
            int indexValue = Int32.Parse(data.Substring(0, 1));
            int indexSuit = Int32.Parse(data.Substring(1, 1));
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = CardValueI[indexValue];
                gamePlayHis[index].GetChild(1).GetComponent<Image>().sprite = CardSuiteI[indexSuit];
                if (bonus != 1 && bonus != 0)
                {
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(2).GetComponent<Image>().sprite = wheel.GetComponent<WheelSC>().powerValSprite[bonus - 1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(false);
                }
            }
        }
        else if (data.Length == 0 && gamePlayHis.Length > 0)
        {
            gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = null;
            gamePlayHis[index].GetChild(1).GetComponent<Image>().sprite = null;
            gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(false);
        }
    }

    public void UpdatePlayForChips(String chips)
    {
        txtInPlay.text = chips;
    }

    public void UpdateWonChips(String chips)
    {
        winTxt.text = chips;
    }

    /// <summary>
    /// Closes input fields first, then clears the stakes. SendClearRequest itself ignores the call
    /// outside COUNTDOWN.
    /// </summary>
    public void ClearBtnPressed()
    {
        DisableInputFields();
        SendClearRequest();
    }

    /// <summary>
    /// Repeat and Double send validation errors to OnError.
    /// </summary>
    public void RepeatBtnPressed()
    {
        SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        UIManager.Instance.OnInfoPressed();
    }

    public void DoubleBtnPressed()
    {
        SendDoubleRequest(OnError);
    }

    public void CancelTweens()
    {
        wheel.GetComponent<WheelSC>().CancelTweens();
    }

    /// <summary>
    /// These four wheel methods pass the value first and the mode second to WheelSC, the reverse of
    /// their own parameter order.
    /// </summary>
    public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelSC>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelSC>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelSC>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelSC>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Every status message also shows the instruction panel for three seconds.
    /// </summary>
    public void UpdateStatusMsg(String msg)
    {
        txtMsg.text = msg;
        ShowInstructionpanel();
    }

    public void ShowInstructionpanel()
    {
        instructionPanel.gameObject.SetActive(true);
        // Cancelling the pending hide first restarts the three seconds, so the panel stays up
        // three seconds after the latest message, not the first.
        CancelInvoke("hideInstruction");
        Invoke("hideInstruction", 3f);
    }

    void hideInstruction()
    {
        instructionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Inserts SC in the middle of the room ID. "12345" gives len 2, so "12" + "SC" + "345" =
    /// "12SC345". Shorter IDs get SC appended: "7" becomes "7SC" and an empty ID becomes "SC".
    /// </summary>
    public void UpdateRoomID(String roomid)
    {
        if (roomid.Length >= 2)
        {
            int len = roomid.Length / 2;
            string s1 = roomid.Substring(0, len);
            string s2 = roomid.Substring(len, (roomid.Length - len));
            roomid = s1 + "SC" + s2;
        }
        else
        {
            roomid = roomid + "SC";
        }

        txtRoomID.text = roomid;
    }

    /// <summary>
    /// Pads to at least two digits, so 7 shows as 07 and 120 stays 120. The same seconds go to
    /// Timer.updateImageTimer.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        txtTimer.text = sec.ToString("D2");
        Timer.Instance.updateImageTimer(sec);
    }

    public void UpdateInPlayChips(int inp)
    {
        txtInPlay.text = Convert.ToString(inp);
    }

    /// <summary>
    /// Shows the phase message. STOP_BETTING raises the blockers; COUNTDOWN lowers them and plays
    /// the place-bets sound. STOP_COUNTDOWN changes nothing.
    /// </summary>
    public void UpdateMsg()
    {
        switch (gameState)
        {
            case GameState.STOP_BETTING:
                UpdateStatusMsg(Constants.NO_MORE_PLAY);
                EnableBlocker(true);
                break;
            case GameState.COUNTDOWN:
                UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                EnableBlocker(false);
                break;
        }
    }

    /// <summary>
    /// ButtonBlocker2 is optional and is toggled only when assigned; ButtonBlocker must be set.
    /// </summary>
    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.gameObject.SetActive(true);
            if (ButtonBlocker2) { ButtonBlocker2.gameObject.SetActive(true); }
        }
        else
        {
            if (ButtonBlocker2) { ButtonBlocker2.gameObject.SetActive(false); }
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Deducts a server adjustment. If the balance covers it, it is taken directly. If only balance
    /// plus inPlay covers it, an alert shows, the stakes are cleared and then the amount is taken;
    /// during COUNTDOWN, balance 30, inPlay 50 and data 60 give 30 + 50 = 80, then 20. If neither
    /// covers it, nothing changes and no message shows.
    /// </summary>
    public void UpdateAdjustPointResponse(int data) {
        if (Galnevio.GameController.Instance.balance >= data) {
            Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - data;
        } else if (Galnevio.GameController.Instance.balance < data) {
            if(Galnevio.GameController.Instance.balance + inPlay >= data) {
                UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
                SendClearRequest();
                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - data;
            } else {
                return;
            }
        }
        
        UpdateBalance(Galnevio.GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs."+data+" has been deducted from your balance.");
    }

    /// <summary>
    /// Adds a server transfer to the shared balance, shows it and reports the amount.
    /// </summary>
    public void UpdateTransferPointResponse(int data) {        
        Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance + data;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs."+data+" has been added to your balance.");
    }

    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit,
    int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted)
    {
        // Loads the initial table state in this order: history, wheel positions, phase, labels,
        // power mode, balance, then the countdown.
        int count = 0;
        this.gameTime = gameTime;
        spinHistoryDict.Clear();
        foreach (SpinHistory sh in spinHistory)
        {
            String data = sh.luckyNo;
            spinHistoryDict.Add(count, sh);
            // The first history entry sets both wheels at once to its two digits, so the board
            // opens showing that result.
            if (count == 0) //default lucky number
            {
                Debug.Log(data + " lucky");
                int c0 = Convert.ToInt32(data.Substring(0, 1));
                int c1 =  Convert.ToInt32(data.Substring(1, 1));
                int c2 =  Convert.ToInt32(data.Substring(0, 1));
                Debug.Log(c0+ " "+c1+ " "+c2);
                spinScriptCS0.temp = c0;
                spinScriptCS1.temp = c1;

                spinScriptCS0.startRotationImmediate(data.Substring(0, 1), 1);
                spinScriptCS1.startRotationImmediate(data.Substring(1, 1), 2);
            }
            count++;
        }
        ShowSpinHistory();
        // A player joining with five seconds or fewer left starts in STOP_BETTING with the UI
        // locked. The countdown still runs, because its loop accepts STOP_BETTING.
        if (gameTime <= 5)
        {
            gameState = GameState.STOP_BETTING;
            DisableUI();
        }
        else
        {
            gameState = GameState.COUNTDOWN;
        }
        UpdateBalance(balance);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        UpdateInPlayChips(inplay);
        UpdateMsg();
        ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
        Galnevio.GameController.Instance.balance = balance;
        // A balance of zero or less disables the password button.
        if (balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }
        // Starts the per-second countdown from the gameTime set above.
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }

    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA,
    List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        // Stores the power-spin values first, because ShowWinDialog, CloseWinDialog and the
        // Highlight sequence read them later.
        powerSpinValue = powerSpinV;
        powerSpinMode = powerSpinM;
        UpdateSpinHistory(spinHistory);
        // Stopping any pending wait first means only one outcome sequence runs, even if two lucky
        // responses arrive in one round.
        if (waitForGame != null)
            StopCoroutine(waitForGame);
        // Only singleWin, doubleWin and tripleWin are read from TWA.
        waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal);
        StartCoroutine(waitForGame);
    }

    /// <summary>
    /// This table takes no action on this response, nor on the other empty handlers below.
    /// </summary>
    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// Applies one seat's server-side stake through UIUpdate, then shows bal and betInplay.
    /// </summary>
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        UIUpdate(dt);
        Galnevio.GameController.Instance.balance = bal;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null)
        {
            if (seatsChipsDoubeArr.Count > 0)
            {
                // Each element holds one pair of seat name and doubled chips, and only its first
                // key is read. Remove then Add overwrites the stake; Remove returns false for a
                // missing key without throwing.
                foreach (SFSObject obj in seatsChipsDoubeArr)
                {
                    String[] arr = obj.GetKeys();
                    String key = arr[0];
                    int value = obj.GetInt(key);
                    UpdateChipsOnSeat(key, value);
                    seatBetDict.Remove(key);
                    seatBetDict.Add(key, value);
                }
            }
        }
        Galnevio.GameController.Instance.balance = bal;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Shows the server's figures, then empties both stake maps and resets the buttons through
    /// Clear.
    /// </summary>
    public void UpdateClearResponse(int bal, int betInplay)
    {
        UpdateInPlayChips(betInplay);
        Galnevio.GameController.Instance.balance = bal;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        Clear();
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
    }

    public void UpdateResetResponse(String roomID, int gameTime)
    {
        // Any running countdown is stopped before a fresh enumerator is made, so two loops never
        // decrement gameTime together.
        if (countdownTimerCo != null)
        {
            StopCoroutine(countdownTimerCo);
        }
        countdownTimerCo = StartCountdown();
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        // COUNTDOWN is set before the SendClearRequest call below, because that method acts only
        // in this phase.
        gameState = GameState.COUNTDOWN;
        inPlay = 0;
        // The finished round's stakes become the Repeat snapshot, and Repeat is enabled only if
        // there were any.
        previousBet.Clear();
        previousGroupBet.Clear();
        if (FirstGame)
        {
            FirstGame = false;
        }
        if (seatBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> s in seatBetDict)
            {
                previousBet.Add(s.Key, s.Value);
            }
        }
        if (groupBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> s in groupBetDict)
            {
                previousGroupBet.Add(s.Key, s.Value);
            }
        }
        UpdateMsg();
        ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
        // Clears the chips shown on every seat and group button for the new round.
        ClrAction();
        UIManager.Instance.UpdateRoomID(roomID);
        // gameTime is set before the enumerator is started. An iterator body runs only once
        // started, so the loop sees the new time.
        this.gameTime = gameTime;
        UpdateTimer(gameTime);
        Galnevio.GameController.Instance.lagProcessed = false;
        seatBetDict.Clear();
        CloseWinDialog();
        UpdateInPlayChips(inPlay);
        // inPlay is already 0 here, so this clear adds nothing to the balance; it resets group
        // button values and empties both maps.
        SendClearRequest();
        StopCoroutine(countdownTimerCo);
        StartCoroutine(countdownTimerCo);
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBetSavedResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateClaimTicketResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateDeleteResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if (seatsChipsArr != null)
        {
            if (seatsChipsArr.Count > 0)
            {
                foreach (SFSObject obj in seatsChipsArr)
                {
                    // Each element is a {seat, bet} pair, and its stake replaces any existing one.
                    string key = obj.GetText("seat");
                    int value = obj.GetInt("bet");
                    UpdateChipsOnSeat(key, value);
                    seatBetDict.Remove(key);
                    seatBetDict.Add(key, value);
                }
            }
        }
        Galnevio.GameController.Instance.balance = bal;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// A lastBet of 0 or less means the seat is now empty, so its button is reset and its entry
    /// dropped. A positive lastBet becomes the seat's stake, and OnUndo redraws the button with it.
    /// </summary>
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        Galnevio.GameController.Instance.balance = bal;
        if (lastBet <= 0)
        {
            revertUISelectionSystem(seatNo);
        }
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
        if (seatBetDict.ContainsKey(seatNo) && (lastBet <= 0))
        {
            seatBetDict.Remove(seatNo);
        }
        if (lastBet > 0)
        {

            seatBetDict.Remove(seatNo);
            seatBetDict.Add(seatNo, lastBet);
            OnUndo(seatNo, lastBet);
        }
    }

    /// <summary>
    /// Uses the same overwrite pattern as the rebet response, then calls
    /// GroupBtnScript.RefreshInfoUI.
    /// </summary>
    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null)
        {
            if (bets.Count > 0)
            {
                foreach (SFSObject obj in bets)
                {
                    int bet = obj.GetInt("bet");
                    string key = obj.GetText("seat");
                    UpdateChipsOnSeat(key, bet);
                    seatBetDict.Remove(key);
                    seatBetDict.Add(key, bet);
                }
            }
        }
        Galnevio.GameController.Instance.balance = bal;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
        GroupBtnScript.RefreshInfoUI();
    }

    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null)
        {
            if (undobets.Count > 0)
            {
                foreach (SFSObject obj in undobets)
                {
                    int bet = obj.GetInt("bet");
                    string key = obj.GetText("seat");
                    UpdateChipsOnSeat(key, bet);
                    seatBetDict.Remove(key);
                    // A returned bet of 0 removes the seat entry instead of storing 0, so the
                    // Count test below counts only seats that still hold chips.
                    if (bet > 0)
                    {
                        seatBetDict.Add(key, bet);
                    }
                }
            }
        }
        Galnevio.GameController.Instance.balance = bal;
        Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
        GroupBtnScript.RefreshInfoUI();
        // With no seats left, Clear and Double are disabled.
        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    /// <summary>
    /// Uses the same overwrite pattern for server-chosen random bets.
    /// </summary>
    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        if (randomBets != null)
        {
            if (randomBets.Count > 0)
            {
                foreach (SFSObject obj in randomBets)
                {
                    int bet = obj.GetInt("bet");
                    string key = obj.GetText("seat");
                    UpdateChipsOnSeat(key, bet);
                    seatBetDict.Remove(key);
                    seatBetDict.Add(key, bet);
                }
            }
        }
        Galnevio.GameController.Instance.balance = bal;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// The server's inplay of 0 means nothing was accepted, so the local bets are cleared, whatever
    /// the state.
    /// </summary>
    public void UpdateBetResponse(int bal, int betInplay)
    {
        Debug.Log("balkance: " + bal);
        Debug.Log("inplay: " + betInplay);
        
        if (betInplay > 0)
        {
            UpdateStatusMsg(Constants.BET_ACCEPTED);
        }
        else
        {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
            SendClearRequest(true);
        }
    }

    /// <summary>
    /// DisableUI(false) sets STOP_BETTING and locks the UI without a status message before the bets
    /// are sent. No bet-placing method can then change the maps while the batch is built.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        DisableUI(false);
        SendAllBetRequest();
    }

    /// <summary>
    /// The rejected bets are cleared whatever the state, and the server balance is shown after the
    /// clear.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest(true);
        UpdateBalance(bal);
    }

    /// <summary>
    /// Ticks once per second: wait, take one second off, show it. Starting from 16, the tick to 15
    /// plays the final-chance cue, the tick to 5 plays no-more-bets, every tick at 5 or below keeps
    /// STOP_BETTING, and the tick to 0 sets STOP_COUNTDOWN and ends the loop.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        // Exits at once if gameTime is already 0 or the phase is STOP_COUNTDOWN, for example after
        // StopGame.
        while ((gameTime > 0) &&
		(gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1f);
            UpdateGameTimer(1, false);
            UpdateTimer(gameTime);
            // Checked after the decrement, so a round that starts at 15 or less never plays the
            // final-chance cue.
            if (gameTime == 15)
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                UpdateStatusMsg(Constants.LAST_CHANCE);
            }

            if (gameTime <= 5)
            {
                gameState = GameState.STOP_BETTING;

                if (gameTime == 5)
                {
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                }
            }

            if (gameTime <= 0)
            {
                gameState = GameState.STOP_COUNTDOWN;
            }
        }
    }

    /// <summary>
    /// Clamps at zero, so 0 - 1 leaves 0 and the test gameTime &gt; 0 in WaitForGameOver ends.
    /// </summary>
    public void UpdateGameTimer(int seconds, bool hideTimer)
	{
		lock (lock_) {
			gameTime -= seconds;
			if (gameTime < 0){
				gameTime = 0;
			}
		}
	}

    //Requests
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject obj = new SFSObject();
        obj.PutText("seatno", seat);
        obj.PutInt("lastbet", lastBet);
        obj.PutUtfString("cmd", "clrsb");
        // Undoes part of one stake locally, and the refund happens for any lastBet. A seat at 40
        // with lastBet 10 gives balance +10, inPlay -10 and a stake of 30, which OnUndo draws.
        // When lastBet is positive, the seat must already be in the chosen map, or the indexer
        // throws KeyNotFoundException.
        Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance + lastBet;
        inPlay = inPlay - lastBet;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        if (lastBet > 0)
        {
            // Group selects groupBetDict, where group stakes live, instead of seatBetDict.
            if (Group)
            {
                int temp = groupBetDict[seat];
                Debug.Log(temp + " netCHip" + seat + " " + groupBetDict[seat]);
                temp = temp - lastBet;
                groupBetDict[seat] = temp;
                OnUndo(seat, temp);
            }
            else
            {
                int temp = seatBetDict[seat];
                temp = temp - lastBet;
                seatBetDict[seat] = temp;
                OnUndo(seat, temp);
            }
        }
    }

    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject obj = new SFSObject();
        int temp = 0;
        obj.PutSFSArray("undobets", betArray);
        obj.PutUtfString("cmd", "clrmb");
        // Adds every returned bet into one refund: two entries of 10 give 20 back to the balance
        // and take 20 off inPlay. Every seat key must already be in seatBetDict.
        int chipsRefund = 0;
        if (betArray != null)
        {
            if (betArray.Count > 0)
            {
                foreach (SFSObject s in betArray)
                {
                    int bet = s.GetInt("bet");
                    string key = s.GetText("seat");
                    chipsRefund = chipsRefund + bet;
                    temp = seatBetDict[key];
                    temp = temp - bet;
                    seatBetDict[key] = temp;
                    OnUndo(key, temp);
                }
            }
        }
        Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance + chipsRefund;
        inPlay = inPlay - chipsRefund;
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        UpdateTotalBalanceGroup();
        // When nothing is left in play, Clear and Double are disabled.
        if (inPlay <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    public void SendDoubleRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateDoubleBet();
                SFSObject obj = new SFSObject();
                obj.PutUtfString("cmd", "double");
                int chipsRequired = 0;
                List<string> doubleBetSeatLst = new List<string>();
                // Seats are taken in enumeration order, seat stakes first and then group stakes,
                // while the running total of stakes fits the balance. With seats of 10 and 20 and
                // a balance of 25, the totals 10 and 30 admit only the first seat; later entries
                // still add to chipsRequired but are skipped.
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {                                                             
                    chipsRequired = chipsRequired + entry.Value;
                    if (chipsRequired <= Galnevio.GameController.Instance.balance)
                    {
                        doubleBetSeatLst.Add(entry.Key);
                    }
                }
                foreach (KeyValuePair<string, int> entry in groupBetDict)
                {
                    chipsRequired = chipsRequired + entry.Value;
                    if (chipsRequired <= Galnevio.GameController.Instance.balance)
                    {
                        doubleBetSeatLst.Add(entry.Key);
                    }
                }
                Debug.Log("chipsRequired after: " + chipsRequired);
                int totalChips = 0;
                bool maxLimitReached = false;
                // Every seat is checked before any is doubled, so a seat over the limit leaves all unchanged.
                if (doubleBetSeatLst.Exists(s => (seatBetDict.ContainsKey(s) ? seatBetDict[s] : groupBetDict[s]) * 2 > Galnevio.GameController.Instance.singleBetLimit))
                {
                    throw new MaxLimitReachedException();
                }
                // Each chosen stake is doubled in the map that holds it. In the example, the seat
                // at 10 becomes 20 and 10 is charged.
                foreach (string key in doubleBetSeatLst)
                {
                    bool maxLimitReachedForThisBet = false;
                    int currentBet = 0;
                    if (seatBetDict.ContainsKey(key))
                    {
                        currentBet = seatBetDict[key];
                    }
                    else
                    {
                        currentBet = groupBetDict[key];
                    }

                    int doubledChips = currentBet * 2;
                    Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + Galnevio.GameController.Instance.tripleBetLimit);
                    if (doubledChips > Galnevio.GameController.Instance.singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    if (!maxLimitReachedForThisBet)
                    {
                        UpdateChipsOnSeat(key, doubledChips);
                        if (isGroupKey(key))
                        {
                            groupBetDict[key] = doubledChips;
                        }
                        else
                        {
                            seatBetDict[key] = doubledChips;
                        }
                        totalChips = totalChips + currentBet;
                    }
                    else
                    {
                        maxLimitReached = maxLimitReachedForThisBet;
                    }
                }
                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + Galnevio.GameController.Instance.balance);
                // chipsRequired covers every stake, so in the example 30 over 25 shows the
                // not-enough message even though the first seat was doubled.
                if (chipsRequired > Galnevio.GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (maxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
                // totalChips is the sum of the stakes before doubling, which is exactly the extra cost.
                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - totalChips;
                inPlay = inPlay + totalChips;
                UpdateBalance(Galnevio.GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                // Adds curChip to a seat. Validation runs before anything changes, so a thrown
                // balance or limit error leaves the state as it was.
                int bet = curChip;
                ValidateSingleBet(bet, seat);
                inPlay = inPlay + bet;
                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - bet;
                UpdateBalance(Galnevio.GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                int temp = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    temp = seatBetDict[seat];
                }
                temp = temp + bet;
                seatBetDict[seat] = temp;
                UpdateChipsOnSeat(seat, temp);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                // Sets a seat to an absolute amount, and only the increase is validated. A seat at
                // 10 set to 30 checks 20 against the balance and 20 + 10 = 30 against
                // singleBetLimit. The old stake is refunded and the new one charged, a net charge
                // of 20.
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
                if (seatBetDict.ContainsKey(seat))
                {
                    inPlay = inPlay - seatBetDict[seat];
                    Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance + seatBetDict[seat];
                }
                inPlay = inPlay + currentBet;
                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - currentBet;
                UpdateBalance(Galnevio.GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                seatBetDict[seat] = currentBet;
                UpdateChipsOnSeat(seat, currentBet);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int bet = curChip;
                // Validation checks seat against groupBetDict.
                ValidateSingleBet(curChip, seat, true);
                inPlay = inPlay + bet;
                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - bet;
                UpdateBalance(Galnevio.GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                int temp = 0;
                if (groupBetDict.ContainsKey(seat))
                {
                    temp = groupBetDict[seat];
                }
                temp = temp + bet;
                groupBetDict[seat] = temp;
                // The stake is stored under seat in groupBetDict but drawn on the object named
                // GroupName.
                UpdateChipsOnSeat(GroupName, temp);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int total = 0;
                ISFSArray betArray = new SFSArray();
                int bet = curChip;
                // Validation runs before any counter changes, so a rejected group bet leaves the
                // buttons untouched.
                ValidateMultiBet(section, row, tab, name);
                GroupButtonSC gBtn = GameObject.Find(name).GetComponent<GroupButtonSC>();
                gBtn.GroupbetCount++;
                gBtn.chipValueHistory.Add(curChip);
                // Every seat connected to the group gets curChip added and is linked back to the
                // group through groupBetCount and parentName.
                foreach (string key in gBtn.ConnectButtons)
                {
                    ButtonSC btn = GameObject.Find(key).GetComponent<ButtonSC>();
                    btn.groupBetCount++;
                    btn.parentName.Add(name);
                    btn.lastbetGroup = row;
                    // A row group counts the child by the first character of the seat name, a
                    // column group by the second. Seat "24" adds to childBetValue[2] in a row
                    // group and to childBetValue[4] in a column group.
                    if (btn.lastbetGroup)
                    {
                        GameObject.Find(btn.parentName[btn.parentName.Count - 1]).GetComponent<GroupButtonSC>().childBetValue[Int32.Parse(btn.name.Substring(0, 1))]++;
                    }
                    else
                    {
                        GameObject.Find(btn.parentName[btn.parentName.Count - 1]).GetComponent<GroupButtonSC>().childBetValue[Int32.Parse(btn.name.Substring(1, 1))]++;
                    }
                    bet = curChip;
                    if (seatBetDict.ContainsKey(key))
                    {
                        bet = bet + seatBetDict[key];
                    }
                    UpdateChipsOnSeat(key, bet);
                    seatBetDict[key] = bet;
                    total = total + curChip;
                }
                // The charge is curChip times the number of connected seats, taken once after the
                // loop; a four-seat group with curChip 10 costs 40.
                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - total;
                inPlay = inPlay + total;
                UpdateBalance(Galnevio.GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Builds the single server bet request from both maps. Each seat becomes a group of one,
    /// {group_id SC_GRP1, seats [seat], bet}. Each group key becomes SC_GRP plus its seat count,
    /// for example SC_GRP4 for four connected seats, listing every seat with the group's stake as
    /// bet.
    /// </summary>
    public void SendAllBetRequest()
    {
        ISFSArray betArray = new SFSArray();
        Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            SFSObject obj = new SFSObject();
            ISFSObject obj1 = new SFSObject();
            ISFSArray arr1 = new SFSArray();
            obj1.PutText("group_id", "SC_GRP1");
            obj.PutText("seat", entry.Key);
            arr1.AddSFSObject(obj);
            obj1.PutSFSArray("seats", arr1);
            obj1.PutInt("bet", entry.Value);
            betArray.AddSFSObject(obj1);
        }
        if (groupBetDict.Count > 0)
        {
            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                // Each group key must name an active GroupButtonSC object, because its
                // ConnectButtons supply the seats.
                GroupButtonSC gbtn = GameObject.Find(entry.Key).GetComponent<GroupButtonSC>();
                ISFSObject obj1 = new SFSObject();
                ISFSArray arr1 = new SFSArray();
                obj1.PutText("group_id", "SC_GRP" + gbtn.ConnectButtons.Length);
                foreach (string target in gbtn.ConnectButtons)
                {
                    ISFSObject obj = new SFSObject();
                    obj.PutText("seat", target);
                    arr1.AddSFSObject(obj);
                }
                obj1.PutSFSArray("seats", arr1);
                obj1.PutInt("bet", entry.Value);
                betArray.AddSFSObject(obj1);
            }
        }
        // The array goes under the key bets, with cmd set to bet, and is sent as the bet extension
        // request.
        SFSObject DATA = new SFSObject();
        DATA.PutSFSArray("bets", betArray);
        DATA.PutUtfString("cmd", "bet");
        Galnevio.SFSConnect.Instance.SendExtensionRequest("bet", DATA);
    }

    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList,
    int reqChips, int prevBet)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            // When the new array has bets, the section's earlier seats are emptied and drawn as 0.
            // prevRandBets is returned to the balance before the new bets are charged.
            if (betArray.Count > 0)
            {
                foreach (string s in prevBetSeatList)
                {
                    seatBetDict.Remove(s);
                    UpdateChipsOnSeat(s, 0);
                }
            }
            SFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", betArray);
            obj.PutInt("section", section);
            obj.PutInt("tab_index", tripleBetTabIndex);
            obj.PutUtfString("cmd", "randomBet");

            Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance + prevRandBets;
            inPlay = inPlay - prevRandBets;

            int chipsRequired = 0;
            bool maxLimitReached = false;
            if (betArray != null)
            {
                if (betArray.Count > 0)
                {
                    foreach (SFSObject s in betArray)
                    {
                        bool maxLimitReachedForThisBet = false;
                        int bet = s.GetInt("bet");
                        string key = s.GetText("seat");
                        // The length of the seat name picks the limit: 1 character uses
                        // singleBetLimit, 2 doubleBetLimit and 3 tripleBetLimit, and other lengths
                        // have no limit. A bet over its limit is left out of seatBetDict and out
                        // of the charge, and a max-limit message follows.
                        switch (key.Length) {
                            case 1: 
                                if (bet > Galnevio.GameController.Instance.singleBetLimit) {
                                    maxLimitReachedForThisBet = true;
                                }
                                break;
                            case 2: 
                                if (bet > Galnevio.GameController.Instance.doubleBetLimit) {
                                    maxLimitReachedForThisBet = true;
                                }
                                break;
                            case 3: 
                                if (bet > Galnevio.GameController.Instance.tripleBetLimit) {
                                    maxLimitReachedForThisBet = true;
                                }
                                break;
                        }
                        if (!maxLimitReachedForThisBet)
                        {
                            seatBetDict[key] = bet;
                            UpdateChipsOnSeat(key, bet);
                            chipsRequired = chipsRequired + bet;
                        }
                        else
                        {
                            maxLimitReached = maxLimitReachedForThisBet;
                        }
                    }
                }
            }
            // For example, a balance of 15 with 20 already on the section and three accepted bets
            // of 10 gives 15 + 20 = 35, then 35 - 30 = 5; inPlay rises by a net 10.
            Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - chipsRequired;
            inPlay = inPlay + chipsRequired;
            UpdateBalance(Galnevio.GameController.Instance.balance);
            UpdateInPlayChips(inPlay);
            if (maxLimitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Acts only during COUNTDOWN, or whatever the state when the server rejected the bets. It
    /// returns all of inPlay to the balance and empties both bet maps.
    /// </summary>
    public void SendClearRequest(bool rejected = false)
    {
        if (gameState == GameState.COUNTDOWN || rejected)
        {
            SFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "clear");
            // Everything in play goes back, including group stakes (a rejection's balance, from the
            // server, already holds them).
            Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance + (rejected ? 0 : inPlay);
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            UpdateBalance(Galnevio.GameController.Instance.balance);
            // Group button values are reset here, then Clear empties both maps and the seat
            // buttons.
            ClearGroupButtonValue();
            Clear();
        }
    }

    public void SendRebetRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();
                int chipsReclaimed = 0;
                int chipsRequired = 0;
                List<string> reclaimBetSeatList = new List<string>();
                List<string> reclaimGroupBetSeatList = new List<string>();

                ValidateRebet();

                //reclaim balance and inplay
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    chipsReclaimed += entry.Value;
                    reclaimBetSeatList.Add(entry.Key);
                }
                // Every current stake is first returned and each seat and group is drawn as 0;
                // then the previous round's stakes are put back and charged.
                foreach (string t in reclaimBetSeatList)
                {
                    seatBetDict[t] = 0;
                    UpdateChipsOnSeat(t, 0);
                }
                reclaimGroupBetSeatList = new List<string>();
                foreach (KeyValuePair<string, int> entry in groupBetDict)
                {
                    chipsReclaimed += entry.Value;
                    reclaimGroupBetSeatList.Add(entry.Key);
                }
                foreach (string t in reclaimGroupBetSeatList)
                {
                    groupBetDict[t] = 0;
                    UpdateChipsOnSeat(t, 0);
                }
                // For example, with current stakes of 30, previous stakes of 50 and a balance of
                // 100, reclaiming gives 130 and restoring charges 50, leaving 80; inPlay rises by
                // 20.
                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance + chipsReclaimed;
                inPlay = inPlay - chipsReclaimed;

                seatBetDict.Clear();
                foreach (KeyValuePair<string, int> entry in previousBet)
                {
                    int value = entry.Value;
                    string key = entry.Key;
                    UpdateChipsOnSeat(key, value);
                    seatBetDict[key] = value;
                    chipsRequired += value;
                }

                foreach (KeyValuePair<string, int> entry in previousGroupBet)
                {
                    int value = entry.Value;
                    string key = entry.Key;
                    UpdateChipsOnSeat(key, value);
                    groupBetDict[key] = value;
                    chipsRequired += value;
                }

                Galnevio.GameController.Instance.balance = Galnevio.GameController.Instance.balance - chipsRequired;
                inPlay = inPlay + chipsRequired;
                UpdateBalance(Galnevio.GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                // Repeat turns off after use until the next reset turns it on again.
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    //Validations
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {
        // Checks the new chips against the balance first, then the seat's resulting total against
        // singleBetLimit. With enough balance, a bet of 20 on a seat holding 90 under a limit of
        // 100 throws MaxLimitReachedException.
        int temp = bet;
        if (temp > Galnevio.GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        // When groupB is true, the stake is looked up in groupBetDict instead of seatBetDict.
        if ((groupB ? groupBetDict : seatBetDict).ContainsKey(seat))
        {
            temp = temp + (groupB ? groupBetDict : seatBetDict)[seat];
        }
        if (temp > Galnevio.GameController.Instance.singleBetLimit)
        {
            throw new MaxLimitReachedException();
        }
    }

    private void ValidateOEBet(int section, bool row, int tab, string name)
    {
        int bet = curChip * 5;
        if (bet > Galnevio.GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        List<string> nameL = new List<string>();
        nameL.Clear();
        for (int i = 0; i < 10; i++)
        {
            String s = null;
            if (name == "E")
            {
                s = i.ToString();
                nameL.Add(s);
            }
            else
            {
                s = i.ToString();
                nameL.Add(s);
            }
        }
        foreach (string s in nameL)
        {
            int currentBet = curChip;
            try
            {
                ValidateSingleBet(currentBet, s);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    /// <summary>
    /// Checks a row or column group bet before SendBetArrayRequest applies it. A row covers seats i
    /// followed by tab for i from 0 to 2, so tab 4 checks 04, 14 and 24 and needs curChip×3 of
    /// balance. A column covers tab followed by i for i from 0 to 3, so tab 2 checks 20 to 23 and
    /// needs curChip×4. Each seat must also stay within singleBetLimit.
    /// </summary>
    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {
        int bet = curChip * 10;
        string seat = null;
        if (row)
        {//group row lg
            for (int i = 0; i < 3; i++)
            {
                bet = curChip * 3;
                if (bet > Galnevio.GameController.Instance.balance)
                {
                    throw new NotEnoughCoinsException();
                }
                seat = null;
                seat = i + "" + tab;
                try
                {
                    ValidateSingleBet(curChip, seat);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
        else
        {//group column clmn
            for (int i = 0; i < 4; i++)
            {
                bet = curChip * 4;
                if (bet > Galnevio.GameController.Instance.balance)
                {
                    throw new NotEnoughCoinsException();
                }
                seat = null;
                seat = tab + "" + i;
                try
                {
                    ValidateSingleBet(curChip, seat);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
    }

    /// <summary>
    /// Only decides whether any random chip would fit. Pick k fits when k×curChip is no more than
    /// the balance plus the section's existing stakes, so the result does not depend on which slots
    /// are drawn. With a positive curChip, it throws NotEnoughCoinsException exactly when curChip
    /// alone exceeds that sum, or when randBetChip is 0.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> slots = null;
        List<string> parsedSlots = new List<string>();
        int startIndex = 0;
        int endIndex = 0;
        if (section == 1)
        {
            startIndex = 0;
            endIndex = Galnevio.GameController.Instance.section1Slots.Count;
            slots = new List<string>(Galnevio.GameController.Instance.section1Slots);
        }
        else if (section == 2)
        {
            startIndex = 0;
            endIndex = Galnevio.GameController.Instance.section2Slots.Count;
            slots = new List<string>(Galnevio.GameController.Instance.section2Slots);
        }
        else if (section == 3)
        {
            // Section 3 uses a hundred-slot window of section3Slots chosen by the triple tab: tab
            // 2 gives entries 200 to 299, converted to strings.
            startIndex = Galnevio.GameController.Instance.tripleBetTabIndex * 100;
            endIndex = (Galnevio.GameController.Instance.tripleBetTabIndex + 1) * 100;
            slots = new List<string>();
            for (int i = startIndex; i < endIndex; i++)
            {
                slots.Add(Galnevio.GameController.Instance.section3Slots[i] + "");
            }
        }
        else if (section == 4)
        {
            startIndex = 0;
            endIndex = Galnevio.GameController.Instance.section4Slots.Count;
            slots = new List<string>(Galnevio.GameController.Instance.section4Slots);
        }
        else if (section == 5)
        {
            startIndex = 0;
            endIndex = Galnevio.GameController.Instance.section5Slots.Count;
            slots = new List<string>(Galnevio.GameController.Instance.section5Slots);
        }
        else if (section == 6)
        {
            startIndex = 0;
            endIndex = Galnevio.GameController.Instance.section6Slots.Count;
            slots = new List<string>(Galnevio.GameController.Instance.section6Slots);
        }
        int prevInPlayChips = 0;
        foreach (string slot in slots)
        {
            if (seatBetDict.ContainsKey(slot))
            {
                prevInPlayChips = prevInPlayChips + seatBetDict[slot];
            }
        }
        // Slots are drawn without repeats by removing each pick from the copy.
        for (int i = 0; i < randBetChip; i++)
        {
            int s = UnityEngine.Random.Range(0, slots.Count);
            string rndSel = slots[s];
            parsedSlots.Add(rndSel);
            slots.Remove(rndSel);
        }
        int reqAmt = 0;
        int count = 0;
        ISFSArray finaBetArr = new SFSArray();
        foreach (string slot in parsedSlots)
        {
            reqAmt = reqAmt + curChip;
            if (reqAmt <= (Galnevio.GameController.Instance.balance + prevInPlayChips))
            {
                count++;
            }
        }
        if (count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when no running total of stakes, in enumeration order, fits
    /// the balance; with non-negative stakes this means even the first stake exceeds it.
    /// SendDoubleRequest repeats the same scan to choose seats.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int chipsRequired = 0;
        List<string> doubleBetSeatLst = new List<string>();

        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            chipsRequired = chipsRequired + entry.Value;
            if (chipsRequired <= Galnevio.GameController.Instance.balance)
            {
                doubleBetSeatLst.Add(entry.Key);
            }
        }
        foreach (KeyValuePair<string, int> entry in groupBetDict)
        {
            chipsRequired = chipsRequired + entry.Value;
            if (chipsRequired <= Galnevio.GameController.Instance.balance)
            {
                doubleBetSeatLst.Add(entry.Key);
            }
        }
        if (doubleBetSeatLst.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    //simply resend the previous bets
    public void ValidateRebet()
    {
        // Passes when the previous round's stakes fit the balance plus everything staked now,
        // since a rebet returns the current stakes first. A balance of 20, current stakes of 30
        // and previous stakes of 60 fail, because 60 > 20 + 30.
        int chipsReclaimed = 0;
        int chipsRequired = 0;
        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            chipsReclaimed += entry.Value;
        }
        foreach (KeyValuePair<string, int> entry in previousBet)
        {
            chipsRequired += entry.Value;
        }
        foreach (KeyValuePair<string, int> entry in groupBetDict)
        {
            chipsReclaimed += entry.Value;
        }
        foreach (KeyValuePair<string, int> entry in previousGroupBet)
        {
            chipsRequired += entry.Value;
        }
        if (chipsRequired > Galnevio.GameController.Instance.balance + chipsReclaimed)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Locks betting: sets STOP_BETTING, closes input fields and the info dialog, and turns off
    /// every play button. With notification true, UpdateMsg shows the no-more-play message and
    /// raises the blockers; with false, only the blockers are raised.
    /// </summary>
    private void DisableUI(bool notification = true)
    {
        DisableInputFields();
        gameState = GameState.STOP_BETTING;
        if (notification) { UpdateMsg(); }
        else { EnableBlocker(true); }
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        UIManager.Instance.OnCloseInfoDialog();
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.INFO, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        DisablePlay(true);
        EnableWinLabel(false);
        SwitchSpritePlayWin(false);
    }


    /// <summary>
    /// Keys follow list order, and ShowSpinHistory draws entry i into gamePlayHis[i], so the list
    /// must not be longer than gamePlayHis.
    /// </summary>
    void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();
        int count = 0;
        foreach (SpinHistory sh in dt)
        {
            spinHistoryDict.Add(count, sh);
            count++;
        }
    }

    public void ShowSpinHistory()
    {
        String data = string.Empty;
        foreach (KeyValuePair<int, SpinHistory> entry in spinHistoryDict)
        {
            data = entry.Value.luckyNo;
            int bonus = entry.Value.bonusSpin;
            UpdateGamePlayHistory(entry.Key, data, bonus);
        }
    }

    /// <summary>
    /// Only these eight two-letter keys count as group keys. SendDoubleRequest uses the result to
    /// write a doubled value back into groupBetDict.
    /// </summary>
    bool isGroupKey(string key)
    {
        bool flag = false;
        if (key == "AA" || key == "AK" || key == "AQ" || key == "AJ" || key == "AH" ||
        key == "AD" || key == "AC" || key == "AS")
        {
            flag = true;
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Full reset of the history slots, stake maps, buttons and selected chip value.
    /// </summary>
    public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }

    /// <summary>
    /// Empties both stake maps and resets the buttons. Balance and inPlay are left to the caller.
    /// </summary>
    public void Clear()
    {
        seatBetDict.Clear();
        groupBetDict.Clear();
        ClrAction();
    }

    /// <summary>
    /// Passes the flag to clearPlay on every registered seat and group button.
    /// </summary>
    public void DisablePlay(bool enable)
    {
        foreach (ButtonSC e in betButtons)
        {
            e.clearPlay(enable);
        }
        foreach (GroupButtonSC e in grpBetButtons)
        {
            e.clearPlay(enable);
        }
    }

    /// <summary>
    /// Resets every registered button and adds up what remains in seatBetDict for their seats.
    /// Repeat follows whether a snapshot exists, Clear and Double are only turned off here when
    /// nothing remains, and Info is turned on.
    /// </summary>
    public void ClrAction()
    {
        int amount = 0;
        foreach (ButtonSC e in betButtons)
        {
            e.clear();
            if (seatBetDict.ContainsKey(e.seat))
            {
                amount = amount + seatBetDict[e.seat];
            }
        }
        foreach (GroupButtonSC e in grpBetButtons)
        {
            e.clear();
            if (seatBetDict.ContainsKey(e.seat))
            {
                amount = amount + seatBetDict[e.seat];
            }
        }
        if (previousBet.Count > 0 || previousGroupBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true); ;
        }
        else
        {
            EnablePlayButton(ButtonType.REPEAT, false);
        }
        if (amount <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false); ;
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
        EnablePlayButton(ButtonType.INFO, true);
    }


    /// <summary>
    /// Polls every frame until the countdown reaches 0, then shows the win amount or blanks the
    /// label, adopts the server balance bal and starts the spin. The balance label is not updated
    /// here.
    /// </summary>
    IEnumerator WaitForGameOver(string lucky, int winAmount, int singleW, int doubleW, int tripleW, bool hasWin, int bal)
    {
        while (gameTime > 0)
        {
            //waiting for gameTime to change
            yield return null;
        }
        if (hasWin)
        {
            UpdateWonChips(winAmount.ToString());
        }
        else
        {
            winTxt.text = string.Empty;
        }
        Galnevio.GameController.Instance.balance = bal;
        ResetHighlight();
        StartWheelRotation(lucky, winAmount, singleW, doubleW, tripleW);
    }

    #region Random 
    /// <summary>
    /// Builds and applies a random bet on up to chip seats of a section, staking curChip on each.
    /// </summary>
    public Galnevio.RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        int total = 0;
        ISFSArray finaBetArr = new SFSArray();
        int prevBet = 0;
        try
        {
            ValidateRandBet(section, chip);
            List<string> slots = null;
            List<string> parsedSlots = new List<string>();
            int startIndex = 0;
            int endIndex = 0;
            if (section == 1)
            {
                startIndex = 0;
                endIndex = Galnevio.GameController.Instance.section1Slots.Count;
                slots = new List<string>(Galnevio.GameController.Instance.section1Slots);
            }
            else if (section == 2)
            {
                startIndex = 0;
                endIndex = Galnevio.GameController.Instance.section2Slots.Count;
                slots = new List<string>(Galnevio.GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                startIndex = Galnevio.GameController.Instance.tripleBetTabIndex * 100;
                endIndex = (Galnevio.GameController.Instance.tripleBetTabIndex + 1) * 100;
                slots = new List<string>();
                for (int i = startIndex; i < endIndex; i++)
                {
                    slots.Add(Galnevio.GameController.Instance.section3Slots[i] + "");
                }
            }
            else if (section == 4)
            {
                startIndex = 0;
                endIndex = Galnevio.GameController.Instance.section4Slots.Count;
                slots = new List<string>(Galnevio.GameController.Instance.section4Slots);
            }
            else if (section == 5)
            {
                startIndex = 0;
                endIndex = Galnevio.GameController.Instance.section5Slots.Count;
                slots = new List<string>(Galnevio.GameController.Instance.section5Slots);
            }
            else if (section == 6)
            {
                startIndex = 0;
                endIndex = Galnevio.GameController.Instance.section6Slots.Count;
                slots = new List<string>(Galnevio.GameController.Instance.section6Slots);
            }
            // Stakes already on the section count toward the budget, because SendRandomBetRequest
            // refunds them before charging.
            List<string> prevBetSeatList = new List<string>();
            foreach (string slot in slots)
            {
                if (seatBetDict.ContainsKey(slot))
                {
                    prevBet = prevBet + seatBetDict[slot];
                    prevBetSeatList.Add(slot);
                }
            }
            for (int i = 0; i < chip; i++)
            {
                int s = UnityEngine.Random.Range(0, slots.Count);
                string rndSel = slots[s];
                parsedSlots.Add(rndSel);
                slots.Remove(rndSel);
            }
            // Picks are kept while the running total fits the balance plus those stakes. With a
            // balance of 15, existing stakes of 20, curChip 10 and four picks, the totals 10, 20
            // and 30 fit and 40 does not, so three bets are sent and PARTIAL is returned.
            foreach (string slot in parsedSlots)
            {
                total = total + curChip;
                if (total <= (Galnevio.GameController.Instance.balance + prevBet))
                {
                    SFSObject obj = new SFSObject();
                    obj.PutText("seat", slot);
                    obj.PutInt("bet", curChip);
                    finaBetArr.AddSFSObject(obj);
                }
            }
            SendRandomBetRequest(section, finaBetArr, Galnevio.GameController.Instance.tripleBetTabIndex, prevBet, prevBetSeatList, total, prevBet);
        }
        catch (Exception e)
        {
            // When validation fails, onError runs while finaBetArr is still empty, so NONE is
            // returned and RandBet shows its own alert as well.
            onError(e);
        }
        // FULL means every pick fit the balance plus the chips already on the section: all chip of
        // them were sent (the balance here already holds the charge). PARTIAL means some picks
        // fit. NONE means none did.
        if (finaBetArr.Count > 0 && finaBetArr.Count == chip)
        {
            //FULL
            return Galnevio.RandomBet.FULL;
        }
        else if (finaBetArr.Count > 0)
        {
            //PARTIAL
            return Galnevio.RandomBet.PARTIAL;
        }
        else
        {
            //NONE
            return Galnevio.RandomBet.NONE;
        }
    }
    #endregion

    /// <summary>
    /// When the object named seatNo has ButtonSC, that button is cleared directly. Otherwise the
    /// names 50, 100 and so on up to 900 map to notResBtns indexes 0 to 9, so 300 gives index 3;
    /// any other name uses index 0.
    /// </summary>
    private void revertUISelectionSystem(string seatNo)
    {
        if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
        {
            ButtonSC b = GameObject.Find(seatNo).GetComponent<ButtonSC>();
            b.clear();
        }
        else
        {
            int index = 0;
            switch (seatNo)
            {
                case "50": index = 0; break;
                case "100": index = 1; break;
                case "200": index = 2; break;
                case "300": index = 3; break;
                case "400": index = 4; break;
                case "500": index = 5; break;
                case "600": index = 6; break;
                case "700": index = 7; break;
                case "800": index = 8; break;
                case "900": index = 9; break;
            }
            ButtonSC b = Galnevio.GameController.Instance.notResBtns[index].GetComponent<ButtonSC>();
            b.clear();
        }
    }

    /// <summary>
    /// Redraws a seat or group button with its remaining chips. Names that match neither component
    /// are ignored, but the named object must exist and be active.
    /// </summary>
    private void OnUndo(string seatNo, int chip)
    {
        if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
        {
            ButtonSC b = GameObject.Find(seatNo).GetComponent<ButtonSC>();
            b.OnUndo(chip);
        }
        else if (GameObject.Find(seatNo).GetComponent<GroupButtonSC>())
        {
            GroupButtonSC b = GameObject.Find(seatNo).GetComponent<GroupButtonSC>();
            b.OnUndo(chip);
        }
    }

    /// <summary>
    /// Draws a stake on the seat or group object with that name, hides the previous win label and
    /// play-win styling, then refreshes group totals. Every local bet method goes through here, so
    /// the first new bet clears the last win display.
    /// </summary>
    public void UpdateChipsOnSeat(string seatNo, int chip)
    {
        EnableWinLabel(false);
        SwitchSpritePlayWin(false);
        if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
        {
            ButtonSC b = GameObject.Find(seatNo).GetComponent<ButtonSC>();
            b.valueUpdates(chip, false);
        }
        else if (GameObject.Find(seatNo).GetComponent<GroupButtonSC>())
        {
            GroupButtonSC b = GameObject.Find(seatNo).GetComponent<GroupButtonSC>();
            b.valueUpdates(chip, false);
        }
        UpdateTotalBalanceGroup();
    }

    #region Bet, handle response
    private void HandleHistory(ISFSObject dt)
    {
    }

    /// <summary>
    /// Applies a server-confirmed stake: the balance, the inPlay display and the seat's entry all
    /// come from dt.
    /// </summary>
    public void UIUpdate(ISFSObject dt)
    {
        int chips = dt.GetInt("bet");
        int section = dt.GetInt("section");
        string seatNo = dt.GetText("seatno");
        Galnevio.GameController.Instance.balance = dt.GetInt("balance");
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(dt.GetInt("inplay"));
        seatBetDict[seatNo] = chips;
        int digitCount = seatNo.Length;
        // A three-digit seat is reached through the tab that GetTabById returns for its first
        // digit, so 245 is found at InnerFrame/245 in tab 2. Other seats are found by name.
        if (digitCount == 3)
        {
            String prefixC = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / ((float)100)) * 100);
            int tabIndex = Convert.ToInt32(seatNo.Substring(0, 1));
            tripleNumberPanelSwitch tn = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject tabGO = tn.GetTabById(tabIndex);
            ButtonSC btn = tabGO.transform.Find("InnerFrame/" + seatNo).GetComponent<ButtonSC>();
            btn.valueUpdates(chips, false);
        }
        else
        {
            if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
            {
                ButtonSC b = GameObject.Find(seatNo).GetComponent<ButtonSC>();
                b.valueUpdates(chips, false);
            }
        }
    }

    /// <summary>
    /// Spins both wheels to the lucky number and starts the timed result sequence. The outer wheel
    /// gets the first digit unchanged. The middle wheel gets the second digit reduced by the switch
    /// below, while temp keeps both raw digits.
    /// </summary>
    public void StartWheelRotation(String luckyNo, int totalWon, int single, int doubleW, int triple)
    {
        CancelTweens();
        Debug.Log(luckyNo + " : lucky number");
        String outer = (luckyNo.Substring(0, 1));
        Debug.Log("c1:"+outer);
        int outerIndex = int.Parse(outer);
        outer = (luckyNo.Substring(1, 1));
        int middleIndex = int.Parse(outer);
        AudioManager.Instance.wheelSpinSound.Play();
        // The previous result images are hidden while the wheels turn.
        UpdateResult(string.Empty);
        switch (outerIndex)
        {
            case 0:
                outerIndex = 0;
                break;
            case 1:
                outerIndex = 1;
                break;
            case 2:
                outerIndex = 2;
                break;
            case 3:
                outerIndex = 3;
                break;
        }
        // Maps 0, 4 and 8 to 0; 1, 5 and 9 to 1; 2 and 6 to 2; and 3 and 7 to 3. Lucky number 27
        // therefore turns the middle wheel to 3.
        switch (middleIndex)
        {
            case 0:
            case 4:
            case 8:
                middleIndex = 0;
                break;
            case 1:
            case 5:
            case 9:
                middleIndex = 1;
                break;
            case 2:
            case 6:
                middleIndex = 2;
                break;
            case 3:
            case 7:
                middleIndex = 3;
                break;
        }
		spinScriptCS0.temp = int.Parse(luckyNo.Substring(0, 1));
        spinScriptCS1.temp = int.Parse(luckyNo.Substring(1, 1));

		spinScriptCS0.startRotation(outerIndex.ToString(), 1);
        spinScriptCS1.startRotation(middleIndex.ToString(), 2);
        // The centre wheel plays 2xAnim when the player bonus is on, and idle otherwise.
        if (Galnevio.GameController.Instance.playerBonus)
        {
            wheel.GetComponent<WheelSC>().StartCenterWheelRotation("2xAnim");
        }
        else
        {
            wheel.GetComponent<WheelSC>().StartCenterWheelRotation("idle");
        }

        StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
    }

    /// <summary>
    /// Timeline after the spin starts: at 5 s the highlight shows and the result images are
    /// scheduled for 8 s; at 6 s power mode scales; at 8 s the frame, highlight animation and
    /// HighlightWonNumber run. A win then opens its dialog at 12 s and closes it at 19 s. mid and
    /// inner are passed empty, so the number used is luckyNo itself.
    /// </summary>
    IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
        yield return new WaitForSeconds(5f);
        highlight.SetActive(true);
        ShowResultTxt(outer + mid, totalWon);
        wheel.GetComponent<WheelSC>().StopCenterWheelRotation("idle");
        yield return new WaitForSeconds(1f);
        ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
        if (totalWon > 0)
        {
            SwitchSpritePlayWin(true);
        }
        yield return new WaitForSeconds(2f);
        Result.gameObject.SetActive(true);
        highlight.GetComponent<HighLightSC>().frame.SetActive(true);
        highlight.GetComponent<HighLightSC>().PlayHighlightAnim();
        if (totalWon > 0)
        {
            highlight.GetComponent<HighLightSC>().HighLightBG.SetActive(true);
        }
        HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
        // Wins of 900 or more also throw coins from the wheel.
        if (totalWon >= 900)
        {
            wheel.GetComponent<WheelSC>().ThrowCoins(); //coins from wheel blower
        }
        if (totalWon > 0)
        {
            EnableScoreAnim();//anim in score
        }
        EnableWinLabel(true);
        ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
        ShowSpinHistory();
    }

    /// <summary>
    /// Shows the result images three seconds after being called.
    /// </summary>
    void ShowResultTxt(String number, int totalWin)
    {
        StartCoroutine(resJJ(number));
    }

    IEnumerator resJJ(string number)
    {
        yield return new WaitForSeconds(3f);
        UpdateResult(number);
    }

    /// <summary>
    /// Blanks ten history slots, with bonus 1 hiding each multiplier badge, so gamePlayHis needs at
    /// least ten entries.
    /// </summary>
    public void ClearHistory()
    {
        for (int i = 0; i < 10; i++)
        {
            UpdateGamePlayHistory(i, string.Empty ,1);
        }
        spinHistoryDict.Clear();
    }

    /// <summary>
    /// STOP_COUNTDOWN ends StartCountdown's loop at its next check and blocks every bet-placing
    /// method.
    /// </summary>
    public void StopGame()
    {
        AudioManager.Instance.Mute(true);
        gameState = GameState.STOP_COUNTDOWN;
    }

    public void GameHistoryItemClicked(string historyItem)
    {
        infoPanel.GetComponent<InfoPanel>().GHClicked(historyItem);
    }

    #endregion

    //Initialization methods
    public void Reset()
    {
        // Restores curChip to the first chip's value without moving the chip highlight.
        if(selectedChip!=null)
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }
}
