/*
 * Client side of a two-wheel number betting table in Unity. It builds the 10 single-digit and 100
 * two-digit bet buttons, keeps the player's per-seat stakes in seatBetDict, and mirrors the
 * balance and in-play totals on screen. Local bet actions (single, group, row/column, random,
 * double, repeat, clear and undo) validate against the balance and per-length limits, charge the
 * balance at once and redraw the seats. The stakes are sent to the server in one request when it
 * signals stop betting. A countdown coroutine moves gameState from COUNTDOWN through STOP_BETTING
 * to STOP_COUNTDOWN. A lucky-number response waits for that timer to reach zero, then spins the
 * wheels, highlights the winning buttons and shows the win dialog.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Galnevio;

/// <summary>
/// Implements GameCentre, so the Update...Response methods are the entry points through which
/// server replies reach this table. Init must run before play, because it creates the info
/// overlays, the win dialog and the wheel script references that later methods use without null
/// checks.
/// </summary>
public class GameDC : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Round phase. Most Send... methods act only while this is COUNTDOWN. StartCountdown keeps
    /// looping while it is COUNTDOWN or STOP_BETTING, and the keyboard shortcuts are read only in
    /// COUNTDOWN.
    /// </summary>
    private GameState gameState;
    /// <summary>
    /// Value of the selected chip. Every local bet adds this amount to each seat it touches. Init
    /// and Reset set it from the first chip button.
    /// </summary>
    [HideInInspector]
    public int curChip{ get; set;}
    /// <summary>
    /// Chips staked this round as tracked locally. Each stake moves chips from
    /// GameController.Instance.balance into inPlay, and each clear or undo moves them back, so the
    /// two change by equal and opposite amounts.
    /// </summary>
    public int inPlay { get; set;}
    /// <summary>
    /// Seconds left in the round. The init and reset responses set it, UpdateGameTimer lowers it
    /// under lock_, and WaitForGameOver polls it every frame until it reaches zero.
    /// </summary>
    private int gameTime;
    /// <summary>
    /// Reads and writes the countdown directly, without taking lock_.
    /// </summary>
    public int gameTimeR
    {
        get
        {
            return gameTime;
        }

        set
        {
            gameTime = value;
        }
    }
    public bool bettingOpen { get { return gameState == GameState.COUNTDOWN; } }

    /// <summary>
    /// Board colours: red and green alternate on the bet buttons. The selected variants are not
    /// assigned anywhere in this class.
    /// </summary>
    public  Sprite redImg;
    public  Sprite greenImg;
    public  Sprite redSelectedImg;
    public  Sprite greenSelectedImg;
    /// <summary>
    /// HighlightWonNumber uses wonImg for a winning button the player had no win on, and
    /// myNumberWonImg for one that paid out.
    /// </summary>
    public Sprite wonImg;
    public Sprite myNumberWonImg;
    /// <summary>
    /// Instantiated ten and a hundred times by InitSingleBetContainer and InitDoubleBetContainer.
    /// </summary>
    public GameObject singleBetSlotPrefab, doubleBetSlotPrefab;

    /// <summary>
    /// Set from each lucky-number response. A value above 1 makes ShowWinDialog and CloseWinDialog
    /// use the 2X dialog instead of the normal one, and both values are passed on to WheelDC.
    /// </summary>
    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    /// <summary>
    /// Buttons walked by DisableInputFields and ClrAction. Being static, the list is shared by
    /// every GameDC instance and outlives any one of them.
    /// </summary>
    static public List<ButtonDC> betButtons = new List<ButtonDC>();
    /// <summary>
    /// Moved onto the selected chip's position in Init.
    /// </summary>
    public GameObject chipHighLight;
    public GameObject betSlotInfoPrefab,totalPlayInfoPrefab;
    public GameObject betSlotInfoRPrefab, totalPlayInfoRPrefab;
    public GameObject rowSelectRightPrefab, rowSelectLeftPrefab, colSelectUpPrefab;

    /// <summary>
    /// Parent layer for the overlays built in InitSlotInfo and for the win dialog. The two
    /// containers receive the generated bet buttons.
    /// </summary>
    public GameObject betSlotInfoLayer, singleBetContainer, doubleBetContainer;
    /// <summary>
    /// Runtime copies created by InitSlotInfo and destroyed in OnDestroy. The two win overlays are
    /// shown by HighlightWonNumber and hidden again by UpdateResetResponse.
    /// </summary>
    public GameObject betSlotInfoUI { get; private set; }
    public GameObject totalPlayInfoUI { get; private set; }
    public GameObject betSlotInfoRUI { get; private set; }
    public GameObject totalPlayInfoRUI { get; private set; }
    public GameObject winSingleBetSlotInfoUI { get; private set; }
    public GameObject winDoubleBetSlotInfoUI { get; private set; }
    /// <summary>
    /// Random-bet button sprites, indexed the same way as the buttons. RandBet picks the enabled
    /// sprite by chip count, and OnClearLeftRandom restores the disabled ones by position.
    /// </summary>
    public Sprite[] randSpritesDisabled;
    public Sprite[] randSpritesEnabled;

    /// <summary>
    /// Play buttons. EnablePlayButton swaps in the enabled sprite only when enabling; disabling
    /// only turns off interactable and leaves the sprite as it was.
    /// </summary>
    public Button clearBtn, rebetBtn, infoBtn, doubleUpBtn;
    public Sprite clearBtnEnabled, rebetBtnEnabled, infoBtnEnabled, doubleUpBtnEnabled;
    /// <summary>
    /// Random-bet buttons. Button i is paired with sec2RandBetChips[i] by initRandomBetUI.
    /// </summary>
    public Button[] secLeftRandom;
    /// <summary>
    /// Returns null when Result is unassigned or destroyed; Unity's overloaded bool test on Object
    /// covers both cases.
    /// </summary>
    public Transform GetResult()
    {
        Transform resultTransform = null;
        if (Result)
        {
            resultTransform = Result.transform;
        }
        return resultTransform;
    }
    public GameObject insuffBalanceBox, insuffBalanceBoxR;

    /// <summary>
    /// Holds the WheelDC component and the "midWheel" and "innerWheel" children that Init looks up
    /// by name.
    /// </summary>
    public GameObject wheel;
    public Text winTxt;
    public GameObject highlight;
    /// <summary>
    /// Fetched from infoBtn in Init and driven by EnableInfoAnimation.
    /// </summary>
    private Animator infoAnimator;

    public Text txtInPlay, txtTimer, txtMsg, txtRoomID;
    /// <summary>
    /// Overlays that block input once betting closes. EnableBlocker toggles them, and
    /// HighlightWonNumber lifts ButtonBlocker2 after the result is shown.
    /// </summary>
    public Image ButtonBlocker, ButtonBlocker2;
    public Text nextSpin;
    public Text Result;

    /// <summary>
    /// ShowSpinHistory writes the two-digit result of history entry k at index k and its single
    /// digit at index k + 10. ClearHistory blanks indexes 0 to 11.
    /// </summary>
    public Text[] gamePlayHis;
    public Text[] spinTime;

    public Text HandIDTxt;
    public Text playchiptxt;
    public Text wonchiptxt;
    public GameObject[] selectedChip;

    /// <summary>
    /// Spin history keyed by position in the server's list. In UpdateInitResponse, the entry at key
    /// 0 sets the wheels' resting positions.
    /// </summary>
    private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
    /// <summary>
    /// Guards the read-modify-write of gameTime in UpdateGameTimer.
    /// </summary>
    private readonly object lock_ = new object();

    /// <summary>
    /// Middle wheel object and its SpinWheelnew script, found by child name in Init.
    /// </summary>
    [HideInInspector]
    public GameObject spinWheelCtrl2;

    [HideInInspector]
    public SpinWheelnew spinScriptCS2;

    /// <summary>
    /// Inner wheel object and its SpinWheelnew script, found by child name in Init.
    /// </summary>
    [HideInInspector]
    public GameObject spinWheelCtrl3;

    [HideInInspector]
    public SpinWheelnew spinScriptCS3;

    /// <summary>
    /// Win amounts for the current result, set in HighlightWonNumber. ShowWinDialog reads them for
    /// the dialog, and Highlight throws coins when the total is 900 or more.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }

    public Animator blinkAnimator;

    public GameObject infoPanel;
    public GameObject winDialogPrefab;
    /// <summary>
    /// Instance made from winDialogPrefab in Init and destroyed in OnDestroy.
    /// </summary>
    public GameObject winDialog { get; set; }
    public GameObject windialog2X;
    public Image leftTxt;
    public GameObject winDialogTint;
    public Image timerBg;

    /// <summary>
    /// Seat name to chips staked this round. Keys are "0".."9" for single seats, "00".."99" for
    /// double seats and three-digit names for triple seats. The key length selects which of the
    /// three bet limits applies. Undo paths can leave a key at zero instead of removing it.
    /// </summary>
    public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
    /// <summary>
    /// Snapshot of seatBetDict taken in UpdateResetResponse and replayed by SendRebetRequest.
    /// </summary>
    public Dictionary<string, int> previousBet = new Dictionary<string, int>();
    /// <summary>
    /// Handles kept so the running countdown or result wait can be stopped before a new one starts.
    /// </summary>
    private IEnumerator countdownTimerCo;
    private IEnumerator waitForGame;
    /// <summary>
    /// Number of seats each random button picks; each pick is staked at curChip. RandBet maps these
    /// counts to sprite indexes, for example 15 to index 2.
    /// </summary>
    private int[] sec2RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 75 };
    public Text currentDate;
    public Text currentTime;
    public Text gameVersion;

    // Use this for initialization
    void Start()
    {
        // The version label is hidden, but its text is still filled so it is ready if something
        // shows it.
        this.gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();

        this.EnableWinLabel(false);
    }

    void UpdateGameVersion()
    {
        this.gameVersion.text = "V " + Application.version;
    }

    // Update is called once per frame
    void Update()
    {
        // In keyboard mode, the input fields stay disabled unless focus is on an InputField.
        // Shortcuts are read only while something is selected and betting is open. Date and time
        // are refreshed every frame either way.
        if (UIManager.Instance.inputType == InputType.KEYBOARD)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                {
                    DisableInputFields();
                }

                if (gameState == GameState.COUNTDOWN)
                {
                    UpdateKeyMapping();
                }
            }
            else
            {
                DisableInputFields();
            }
        }

        // Day-month-year date, and a 12-hour clock with an AM/PM marker.
        currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
        currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");
    }

    /// <summary>
    /// Handles one key per frame because of the else-if chain. Tab jumps between the two boards,
    /// the arrows move to a neighbouring bet button, C/D/R/I map to clear, double, repeat and info,
    /// and Escape closes the info panel or, if it is already closed, leaves the game.
    /// </summary>
    void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            // The focused object is a child of the bet button, so its parent is tested for
            // ButtonDC.
            if (EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<ButtonDC>())
            {
                ButtonDC button = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<ButtonDC>();

                // From a single-digit seat, Tab jumps to "00", the first double button; from a
                // double seat it jumps to "0". Both names come from the buttons built in
                // InitSingleBetContainer and InitDoubleBetContainer.
                if (button.seat.Length == 1)
                {
                    GameObject.Find("00").GetComponent<ButtonDC>().numberSelection();
                }
                else if (button.seat.Length == 2)
                {
                    GameObject.Find("0").GetComponent<ButtonDC>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            // Unity's navigation picks the neighbour. Moving happens only if that neighbour is
            // itself a bet button; otherwise the key does nothing.
            Selectable left = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();

            if (left != null)
            {
                if (left.GetComponent<ButtonDC>())
                {
                    left.GetComponent<ButtonDC>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable right = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();

            if (right != null)
            {
                if (right.GetComponent<ButtonDC>())
                {
                    right.GetComponent<ButtonDC>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable up = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();

            if (up != null)
            {
                if (up.GetComponent<ButtonDC>())
                {
                    up.GetComponent<ButtonDC>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable down = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (down != null)
            {
                if (down.GetComponent<ButtonDC>())
                {
                    down.GetComponent<ButtonDC>().numberSelection();
                }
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
            // Escape closes the info panel first and only quits when the panel is already hidden.
            if (infoPanel.activeSelf)
            {
                infoPanel.SetActive(false);
            }
            else
            {
                Quit();
            }
        }
    }

    private void Quit()
    {
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    /// <summary>
    /// Called whenever focus leaves an input field, when clearing, and when betting closes, so that
    /// no bet button keeps an editable field open.
    /// </summary>
    public void DisableInputFields()
    {
        foreach (ButtonDC button in betButtons)
        {
            button.DisableInputField();
        }
    }
    /// <summary>
    /// Order matters. The containers are rebuilt first, because the buttons' names are used for
    /// later lookups. The listeners, overlays and first chip are set next, and the wheel scripts
    /// and win dialog come last. The four play buttons start with clear, repeat and double
    /// disabled.
    /// </summary>
    public void Init(string gID)
    {
        seatBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();

        InitSingleBetContainer();
        InitDoubleBetContainer();

        infoPanel.SetActive(false);

        clearBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.UNDO);
            ClearBtnPressed();
        });
        rebetBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RepeatBtnPressed();
        });
        doubleUpBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            DoubleBtnPressed();
        });
        infoBtn.onClick.AddListener(() => 
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            InfoBtnPressed();
        });

        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        EnablePlayButton(ButtonType.DOUBLE, false);

        highlight.SetActive(false);
        infoAnimator = infoBtn.GetComponent<Animator>();
        InitSlotInfo();

        // Section 2 means the random bets go on the double board.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);

        //select first chip by default
        selectedChip[0].transform.localScale = new Vector3(1f, 1f, 1f);
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        chipHighLight.transform.position = selectedChip[0].transform.position;
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        selectedChip[0].GetComponent<HoverButton>().SelectChip(curChip);

        // Transform.Find returns null if a child with this name is missing, and reading
        // .gameObject then throws NullReferenceException.
        spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));

        spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
        spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

        // Created at runtime and parented under betSlotInfoLayer. The scale is reset because
        // SetParent keeps world scale by default.
        winDialog = Instantiate(winDialogPrefab);
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);
        winDialog.transform.localScale = new Vector3(1, 1, 1);

        windialog2X.GetComponent<Windialog2X>().EnableDialog(false);

        ResetHighlight();
        DisableInputFields();
    }

    public void ResetHighlight()
    {
        highlight.GetComponent<HighlightDC>().Reset();
    }

    /// <summary>
    /// Six hidden overlays are made. Three copies of betSlotInfoPrefab serve as the hover info and
    /// the single and double win info, plus the total-play overlay and the two R variants. Each
    /// localScale is reset to 1 after SetParent, which otherwise keeps the prefab's world scale
    /// under the layer.
    /// </summary>
    public void InitSlotInfo()
    {
        betSlotInfoUI = Instantiate(betSlotInfoPrefab);
        
        betSlotInfoUI.SetActive(false);
        betSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);

        winSingleBetSlotInfoUI.SetActive(false);
        winSingleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);

        winDoubleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);

        totalPlayInfoUI.SetActive(false);
        totalPlayInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);

        betSlotInfoRUI.SetActive(false);
        betSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
        betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);

        totalPlayInfoRUI.SetActive(false);
        totalPlayInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
        totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    public void UpdateNextSpinTxt(string data)
    {
        nextSpin.text = data;
    }

    //append random bet buttons event
    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            var randomChip = secRandBetChips[i];
            var randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() =>
            {
                RandBet(section, randomChip, randButton);
            });
        }
    }

    /// <summary>
    /// Turns GenRandomBet's outcome into sprites and messages. FULL or PARTIAL shows the pressed
    /// button's enabled sprite; for section 2 the other left buttons are first reset to disabled.
    /// PARTIAL or NONE adds the not-enough-points message. For example, a 15-seat press that fits
    /// fully shows randSpritesEnabled[2] with no warning.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        var gen = GenRandomBet(section, randomChip, OnError);
        //set validation for sprites
        bool fullSprites = false;
        bool partialSprites = false;
        switch (gen)
        {
            case RandomBet.FULL:
                fullSprites = true;
                break;
            case RandomBet.PARTIAL:
                fullSprites = true;
                partialSprites = true;
                break;
            case RandomBet.NONE:
                fullSprites = false;
                break;
        }
        if (fullSprites)
        {
            if (section == 2)
            {
                OnClearLeftRandom(); 
            }
            else
            {
                
            }
            switch (randomChip)
            {
                case 5:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[0];
                    break;
                case 10:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[1];
                    break;
                case 15:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[2];
                    break;
                case 20:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[3];
                    break;
                case 25:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[4];
                    break;
                case 50:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[5];
                    break;
                case 75:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[6];
                    break;
                case 100:
                    button.GetComponent<Image>().sprite = randSpritesEnabled[7];
                    break;
            }
        }
        //show warning if insufficient chips
        if (!fullSprites || partialSprites)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
    }

    /// <summary>
    /// MaxLimitReachedException produces the limit message. Every other exception, including
    /// NotEnoughCoinsException or a failed lookup, produces the not-enough-points alert.
    /// </summary>
    public void OnError(Exception e)
    {
        if(e is MaxLimitReachedException)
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
    /// Resets by position, so randSpritesDisabled needs at least as many entries as secLeftRandom.
    /// </summary>
    public void OnClearLeftRandom()
    {
        var i = 0;
        foreach (var button in secLeftRandom)
        {
            button.GetComponent<Image>().sprite = randSpritesDisabled[i];
            i++;
        }
    }

    /// <summary>
    /// Rebuilds the ten single-digit buttons named "0" to "9". Old children are destroyed, and
    /// Unity defers Destroy to the end of the frame. Odd digits are red and even ones green; for
    /// example, 3 is red and 4 is green.
    /// </summary>
    public void InitSingleBetContainer()
    {
        foreach (Transform child in singleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }
        
        for (int i = 0; i < 10; i++)
        {
            GameObject g = Instantiate(singleBetSlotPrefab);
            g.transform.SetParent(singleBetContainer.transform);
            g.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            g.transform.GetChild(0).GetComponent<Text>().fontSize = 40;

            if (i % 2 != 0)
            {
                g.GetComponent<ButtonDC>().redBtn = true;
                g.GetComponent<Image>().sprite = redImg;
            }
            else
            {
                g.GetComponent<Image>().sprite = greenImg;
            }

            g.GetComponent<ButtonDC>().DisableInputField();
            g.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            g.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            g.name = i.ToString();
        }
    }

    //Checker DCs table bet buttons
    public  void InitDoubleBetContainer()
    {
        foreach (Transform child in doubleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }
        
        string red = string.Empty;
        for (int i = 0; i < 100; i++)
        {
            if (i % 10 == 0)
            {
                red = red == string.Empty? "red": string.Empty;
            }

            GameObject g = Instantiate(doubleBetSlotPrefab);
            g.transform.SetParent(doubleBetContainer.transform);
            g.transform.GetChild(0).GetComponent<Text>().fontSize = 20;
            g.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
           
            if (red == string.Empty)
            {
                if(i % 2 == 0)
                {
                    g.GetComponent<ButtonDC>().redBtn = true;
                    g.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    g.GetComponent<Image>().sprite = greenImg;
                }
                
            }
            else
            {
                if (i % 2 == 0)
                {
                    g.GetComponent<Image>().sprite = greenImg;
                }
                else
                {
                    g.GetComponent<ButtonDC>().redBtn = true;
                    g.GetComponent<Image>().sprite = redImg;
                }
            }

            g.GetComponent<ButtonDC>().DisableInputField();
            g.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            g.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            g.name = i.ToString("D2");
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects and yields null when no active object has this
    /// name.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }
    
    /// <summary>
    /// number holds three digits (outer, mid, inner). The double seat is its last two digits and
    /// the single seat its last digit; for example, "557" gives "57" and "7". A button with a
    /// positive win gets the own-number sprite, an info overlay and a particle effect. Otherwise it
    /// gets the plain won sprite.
    /// </summary>
    public void HighlightWonNumber(string number, int totaWin, int s, int d, int t)
    {
        this.singleBetWinChips = 0;
        this.doubleBetWinChips = 0;
        this.totalBetWinChips = 0;

        var doubleN = number.Substring(1, 2);
        var singleN = number.Substring(2, 1);

        var doubleU = doubleBetContainer.transform.Find(doubleN).gameObject;
        var singleU = singleBetContainer.transform.Find(singleN).gameObject;
        var gm = GameController.Instance;

        singleBetWinChips = s;
        doubleBetWinChips = d;
        totalBetWinChips = totaWin;
        
        // World-space shift that places the win overlay up and to the right of its button.
        var offset = new Vector3(.5f, .7f, 0f);

        if (singleBetWinChips > 0)
        {
            // The seatBetDict lookup throws KeyNotFoundException unless the seat holds a stake, so
            // a positive win must belong to a staked seat.
            var seat = singleU.GetComponent<ButtonDC>().seat;
            var bet = seatBetDict[seat];
            singleU.GetComponent<Image>().sprite = myNumberWonImg;
            // The overlay is shown only when betPriceMap has an entry for this seat length.
            if (gm.betPriceMap.ContainsKey(seat.Length))
            {
                winSingleBetSlotInfoUI.SetActive(true);
                winSingleBetSlotInfoUI.transform.position = singleU.transform.position + offset;
                winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = bet.ToString();
                winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
            }
            
            UIManager.Instance.PlayWinPS(singleU.transform, 1);
        }
        else
        {
            singleU.GetComponent<Image>().sprite = wonImg;
        }

        if (doubleBetWinChips > 0)
        {
            var seat = doubleU.GetComponent<ButtonDC>().seat;
            var bet = seatBetDict[seat];
            doubleU.GetComponent<Image>().sprite = myNumberWonImg;
            if (gm.betPriceMap.ContainsKey(seat.Length))
            {
                winDoubleBetSlotInfoUI.SetActive(true);
                winDoubleBetSlotInfoUI.transform.position = doubleU.transform.position + offset;
                winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = bet.ToString();
                winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
            }
            
            UIManager.Instance.PlayWinPS(doubleU.transform, 2);
        }
        else
        {
            doubleU.GetComponent<Image>().sprite = wonImg;
        }

        if (totalBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            this.EnableWinLabel(true);
            // Wins under 900 play the win sound here. Highlight throws coins for 900 and above.
            if (totalBetWinChips < 900)
            {
                AudioManager.Instance.PlayEffects(Effects.WIN);
            }
            UIManager.Instance.ShowBalanceCoinAnim();
            StartCoroutine(ShowWinDialog());
        }

        // After the result is shown, the second input blocker is lifted and the close and info
        // buttons return.
        ButtonBlocker2.gameObject.SetActive(false);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        EnablePlayButton(ButtonType.INFO, true);
    }

    /// <summary>
    /// Waits 3 seconds so the wheel highlight is seen first, then shows the 2X or the normal dialog
    /// depending on powerSpinValue. CloseWinDialog runs 7 seconds later.
    /// </summary>
    IEnumerator ShowWinDialog()
    {
        yield return new WaitForSeconds(3);

        if (powerSpinValue > 1)
        {
            windialog2X.GetComponent<Windialog2X>().SetWinData(totalBetWinChips.ToString(), powerSpinValue);
            windialog2X.GetComponent<Windialog2X>().EnableDialog(true);
        }
        else
        {
            winDialog.GetComponent<WinDialog>().SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), string.Empty);
            winDialog.GetComponent<WinDialog>().EnableDialog(true);
        }

        // Invoke looks the method up by name, so renaming CloseWinDialog breaks this without a
        // compile error.
        Invoke("CloseWinDialog", 7f);
    }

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

    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case ButtonType.CLEAR:
                if (enable)
                {
                    clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                }
                clearBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:
                if (enable)
                {
                    doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                }
                doubleUpBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                if (enable)
                {
                    infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
                }
                infoBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:
                if (enable)
                {
                    rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                }
                rebetBtn.interactable = enable;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A cross-fade of zero length switches to the named state at once.
    /// </summary>
    public void EnableInfoAnimation(bool enable)
    {
        if (enable)
        {
            infoAnimator.CrossFade("InfoBtnAnimation", 0);
        }
        else
        {
            infoAnimator.CrossFade("InfoIdleAnimation", 0);
        }
    }

    public void EnableWinLabel(bool enable)
    {
        this.winTxt.gameObject.SetActive(enable);
    }

    /// <summary>
    /// The time text is written only for a non-blank time, so calls with the default keep the time
    /// already shown. index must be valid in both arrays.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, string time="")
    {
        this.gamePlayHis[index].text = data;
        if (time != null && time.Trim().Length > 0)
        {
            this.spinTime[index].text = time;
        }
    }

    public void UpdatePlayForChips(string chips)
    {
        this.playchiptxt.text = chips;
    }

    public void UpdateWonChips(string chips)
    {
        this.winTxt.text = chips;
    }

    /// <summary>
    /// SendClearRequest acts only while betting is open, so outside COUNTDOWN this only disables
    /// the input fields.
    /// </summary>
    public void ClearBtnPressed()
    {
        DisableInputFields();
        SendClearRequest();
    }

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

    public void UpdateResult(string data)
    {
        Result.text = data;
    }

    /// <summary>
    /// Cancels any pending hide first, so the newest message gets its full 3 seconds instead of
    /// being cut short by an older timer. HideMsg is invoked by name.
    /// </summary>
    public void UpdateStatusMsg(string msg)
    {
        this.txtMsg.text = msg;
        CancelInvoke("HideMsg");
        Invoke("HideMsg", 3);
        Blink();
    }

    /// <summary>
    /// Activates the animator's object in case it is hidden and restarts the "blinkanim" state.
    /// </summary>
    public void Blink()
    {
        this.blinkAnimator.gameObject.SetActive(true);
        this.blinkAnimator.Play("blinkanim");
    }

    /// <summary>
    /// fillAmount runs from 0 (empty) to 1 (full).
    /// </summary>
    public void UpdateTimerBar(float time)
    {
        this.timerBg.fillAmount = time;
    }

    private void HideMsg()
    {
        this.txtMsg.text = string.Empty;
    }

    /// <summary>
    /// The four power-mode methods below pass the value first and the mode second, the reverse of
    /// their own parameter order, because WheelDC's methods take them that way.
    /// </summary>
    public void CancelTweens()
    {
        wheel.GetComponent<WheelDC>().CancelTweens();
    }

    public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelDC>().ShowPowerModeAfterSpin(powerSpinValue,powerSpinMode);
    }

    public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelDC>().ShowPowerModeOnReset(powerSpinValue,powerSpinMode);
    }

    public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelDC>().ShowPowerModeBeforeSpin(powerSpinValue,powerSpinMode);
    }

    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelDC>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// These objects were instantiated at runtime and reparented under betSlotInfoLayer, so they
    /// are destroyed explicitly with this component.
    /// </summary>
    void OnDestroy()
    {
        Destroy(winDialog);
        Destroy(betSlotInfoUI);
        Destroy(winSingleBetSlotInfoUI);
        Destroy(winDoubleBetSlotInfoUI);
        Destroy(totalPlayInfoUI);
        Destroy(betSlotInfoRUI);
        Destroy(totalPlayInfoRUI);
    }

    /// <summary>
    /// Inserts "DC" at the midpoint, with the shorter half first for odd lengths. Examples: "1234"
    /// becomes "12DC34", "12345" becomes "12DC345", "7" becomes "7DC", and an empty id becomes
    /// "DC".
    /// </summary>
    public void UpdateRoomID(string roomid) {
        if (roomid.Length >= 2)
        {
            int half = roomid.Length / 2;
            string frPart = roomid.Substring(0, half);
            string lastPart = roomid.Substring(half, roomid.Length - half);
            roomid = frPart + "DC" + lastPart;
        }
        else
        {
            roomid = roomid + "DC";
        }

        txtRoomID.text = roomid;
    }

    /// <summary>
    /// Formats seconds as mm:ss; for example, 125 gives "02:05". Colours: 6-15 seconds is yellow, 5
    /// or less is red, and 16-180 is green with white text; above 180 the colours stay as they
    /// were. The bar fills as time runs out, so 45 seconds gives (180 - 45) / 180 = 0.75.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        string timer_minutes = Mathf.Floor(sec / 60).ToString("00");
        string timer_seconds = Mathf.Floor(sec % 60).ToString("00");
        txtTimer.text = timer_minutes + ":" + timer_seconds;
        if (sec <= 15 && sec > 5)
        {
            timerBg.color = Color.yellow;
            txtTimer.color = new Color32(244, 208, 16, 255);
        }
        else
        {
            if (sec <= 5)
            {
                timerBg.color = Color.red;
                txtTimer.color = Color.red;
            }
            else
            {
                if (sec <= 180)
                {
                    timerBg.color = Color.green;
                    txtTimer.color = Color.white;
                }
            }
        }
        float countTime = 180 - sec;
        this.UpdateTimerBar(countTime / 180);
    }

    public void UpdateInPlayChips(int inp)
    {
        txtInPlay.text = System.Convert.ToString(inp);
    }

    /// <summary>
    /// STOP_BETTING shows the no-more-play message and raises the blockers. COUNTDOWN announces
    /// betting and lowers them. Other states change nothing.
    /// </summary>
    public void UpdateMsg() {
        switch (gameState)
        {
            case GameState.STOP_BETTING:
                UpdateStatusMsg(Constants.NO_MORE_PLAY);
                this.EnableBlocker(true);
                break;
            case GameState.COUNTDOWN:
                UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                this.EnableBlocker(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ButtonBlocker2 is null-checked and ButtonBlocker is not, so the first must be assigned. When
    /// raising, the first blocker goes up before the second; when lowering, the second comes down
    /// first.
    /// </summary>
    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.gameObject.SetActive(true);
            if (ButtonBlocker2)
            {
                ButtonBlocker2.gameObject.SetActive(true);
            }
        }
        else
        {
            if (ButtonBlocker2)
            {
                ButtonBlocker2.gameObject.SetActive(false);
            }
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    /**
     * Handle Update Point Request 
     * For adjust point into withdraw point
     **/    
    public void UpdateAdjustPointResponse(int data)
    {
        // If the balance covers the deduction, it is taken directly. If not, but balance plus
        // in-play would cover it, the bets are cleared first (returning inPlay) and then the
        // deduction is made. Otherwise nothing is deducted and no message appears.
        if (GameController.Instance.balance >= data)
        {
            // Example: with balance 100, a deduction of 30 leaves 70 and skips the clear.
            GameController.Instance.balance = GameController.Instance.balance - data;
        }
        else if (GameController.Instance.balance < data && GameController.Instance.balance + inPlay >= data)
        {
            // Example: with balance 100, inPlay 50 and a deduction of 120, the alert is shown and
            // the bets are cleared, which refunds 50 while betting is open (balance 150); the
            // deduction then leaves 30.
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            
            SendClearRequest();
            GameController.Instance.balance = GameController.Instance.balance - data;
        }
        else
        {
            return;
        }
        
        // Reached only by the two deducting branches. The UI balance and a 3-second status message
        // then show the amount.
        UpdateBalance(GameController.Instance.balance);
        
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
    }

    /**
     * Handle Update Point Request 
     * For transferring deposit point into balance
     **/
    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance = GameController.Instance.balance + data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }
    
    /**
     * handle Init response if joined to room
     **/
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted)
    {
        var luckyno = "";
        var cnt = 0;
        this.gameTime = gameTime;
        seatBetDict.Clear();
        previousBet.Clear();

        spinHistoryDict.Clear();
        foreach (SpinHistory game in spinHistory)
        {
            //get lucky numbers
            luckyno = game.luckyNo;
            // Keys follow list order, starting at 0, which is the order ShowSpinHistory uses for
            // the history rows.
            spinHistoryDict.Add(cnt, game);

            //spin wheel
            if (cnt == 0)
            {
                // For the first entry, digit 0 of the lucky number sets the middle wheel and digit
                // 1 the inner wheel, placed without animation; for example, "57" puts 5 and 7 in
                // place. The lucky number needs at least two characters, or Substring throws.
                var mwheel = Convert.ToInt32(luckyno.Substring(0, 1));
                var iwheel = Convert.ToInt32(luckyno.Substring(1, 1));
                spinScriptCS2.temp = mwheel;
                spinScriptCS3.temp = iwheel;
                spinScriptCS2.startRotationImmediate(luckyno.Substring(0, 1), 2);
                spinScriptCS3.startRotationImmediate(luckyno.Substring(1, 1), 3);

            }

            cnt++;
        }

        ShowSpinHistory();

        
        // Five seconds is the same cut-off at which StartCountdown closes betting, so a late join
        // starts with betting closed and the UI disabled.
        if (gameTime <= 5)
        {
            //stop cmd
            gameState = GameState.STOP_BETTING;
            DisableUI();
        }
        else
        {
            EnableInfoAnimation(true);
            gameState = GameState.COUNTDOWN;
        }

        UpdateBalance(balance);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        UpdateInPlayChips(inplay);
        //update gameState messages
        UpdateMsg();

        //powerSpin
        ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);

        // Set after the UI update from the same value, so later local checks use the server's
        // balance.
        GameController.Instance.balance = balance;

        // A balance of zero or less disables the password button.
        if (balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }


        // Starts a fresh countdown from the gameTime set above.
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }

    /// <summary>
    /// Stores the power-spin values and history, then replaces any pending result wait, so only the
    /// latest result spins. The new wait holds until gameTime reaches zero. The history is shown
    /// only after the wheel stops, in Highlight.
    /// </summary>
    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        powerSpinValue = powerSpinV;
        powerSpinMode = powerSpinM;

        UpdateSpinHistory(spinHistory);
        
        if (waitForGame != null)
        {
            this.StopCoroutine(waitForGame);
        }

        waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal);
        StartCoroutine(waitForGame);
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
       
    }

    /// <summary>
    /// UIUpdate already writes the balance and in-play from the object. The bal and betInplay
    /// arguments then overwrite both displays.
    /// </summary>
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        UIUpdate(dt);
        GameController.Instance.balance = bal;
        this.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Each element holds a single key, the seat, mapped to its new total; only the first key is
    /// read. Remove then Add replaces an existing stake, because Add alone throws on a key already
    /// present.
    /// </summary>
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            foreach (SFSObject obj in seatsChipsDoubeArr)
            {
                string[] keys = obj.GetKeys();
                string key = keys[0];
                int value = obj.GetInt(key);
                UpdateChipsOnSeat(key, value);
                seatBetDict.Remove(key);
                seatBetDict.Add(key, value);
            }
        }

        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// The in-play and balance displays are refreshed before Clear wipes the local stakes and the
    /// buttons.
    /// </summary>
    public void UpdateClearResponse(int bal, int betInplay)
    {
        UpdateInPlayChips(betInplay);
        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        Clear();
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {     
        
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        
    }
    
    /// <summary>
    /// Starts the next round. The old countdown is stopped, the phase is set to COUNTDOWN and
    /// inPlay to zero. This round's stakes are copied into previousBet for repeat, and the boards,
    /// overlays and timer are reset. The countdown restarts last.
    /// </summary>
    public void UpdateResetResponse(string roomID, int gameTime)
    {
        if (countdownTimerCo != null)
        {
            this.StopCoroutine(countdownTimerCo);
        }

        // Only the enumerator is created here; it starts at the end, after gameTime holds the new
        // value.
        countdownTimerCo = StartCountdown();
        UpdateBalance(GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        gameState = GameState.COUNTDOWN;

        inPlay = 0;

        //SAVE PREV BET BEFORE RESETTING
        if (seatBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            previousBet.Clear();
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                previousBet.Add(entry.Key, entry.Value);
            }
        }

        UpdateMsg();
        
        Debug.Log("reset powerSpinMode: " + powerSpinMode);
        Debug.Log("reset powerSpinValue: " + powerSpinValue);
        ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
        ClrAction();
        winSingleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.SetActive(false);
        
        // White again after DisableUI turned leftTxt red.
        this.UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));

        UIManager.Instance.UpdateRoomID(roomID);
        this.gameTime = gameTime;
        UpdateTimer(gameTime);
        // Flag kept on GameController; this class only resets it to false on each new round.
        GameController.Instance.lagProcessed = false;

        this.EnableInfoAnimation(true);

        highlight.GetComponent<HighlightDC>().StopHighlightAnim();
        // Cleared after ClrAction has read it and after the snapshot above.
        seatBetDict.Clear();
        CloseWinDialog();
        UpdateInPlayChips(inPlay);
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
    
    /// <summary>
    /// Each element carries "seat" and "bet". The server's amount replaces the local stake and the
    /// button for each listed seat.
    /// </summary>
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if(seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach(SFSObject obj in seatsChipsArr)
            {
                string seatNo = obj.GetText("seat");
                int chips = obj.GetInt("bet");
                UpdateChipsOnSeat(seatNo, chips);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, chips);
            }
        }

        GameController.Instance.balance = bal;
        this.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }
        
    /// <summary>
    /// A lastBet of zero or less means the seat is now empty: its button is cleared and the key
    /// removed. A positive value becomes the seat's stake and is shown through OnUndo.
    /// </summary>
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        GameController.Instance.balance = bal;

        if (lastBet <= 0)
        {
            revertUISelectionSystem(seatNo);
        }
        this.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);

        if (seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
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
    /// Applies the server's "seat"/"bet" totals, replacing local stakes, then refreshes the
    /// balance, in-play and group info.
    /// </summary>
    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null && bets.Count > 0)
        {
            foreach (SFSObject obj in bets)
            {
                int value = obj.GetInt("bet");
                string key = obj.GetText("seat");
                UpdateChipsOnSeat(key, value);
                seatBetDict.Remove(key);
                seatBetDict.Add(key, value);
            }
        }

        GameController.Instance.balance = bal;
        this.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);

        GroupBtnScript.RefreshInfoUI();
    }

    /// <summary>
    /// A value of zero removes the seat instead of storing zero. That keeps seatBetDict.Count equal
    /// to the number of staked seats, which decides below whether clear and double stay enabled.
    /// </summary>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {
            foreach (SFSObject obj in undobets)
            {
                int value = obj.GetInt("bet");
                string key = obj.GetText("seat");
                UpdateChipsOnSeat(key, value);
                seatBetDict.Remove(key);
                if (value > 0)
                {
                    seatBetDict.Add(key, value);
                }
            }
        }
        GameController.Instance.balance = bal;
        Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);
        this.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);

        GroupBtnScript.RefreshInfoUI();

        if (seatBetDict.Count <= 0){
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        if (randomBets != null && randomBets.Count > 0)
        {
            foreach (SFSObject obj in randomBets)
            {
                int value = obj.GetInt("bet");
                string key = obj.GetText("seat");
                UpdateChipsOnSeat(key, value);
                seatBetDict.Remove(key);
                seatBetDict.Add(key, value);
            }
        }

        GameController.Instance.balance = bal;
        this.UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }
    
    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {

    }

    public void UpdateBetResponse(int bal, int betInplay)
    {

        Debug.Log("balkance: " + bal);
        Debug.Log("inplay: " + betInplay);

        // An in-play value of zero or less means the server accepted nothing, so the local bets
        // are cleared to match.
        //alert user of accepted
        if (betInplay > 0)
        {
            UpdateStatusMsg(Constants.BET_ACCEPTED);
        }
        else
        {
            //clear bet
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
            // With rejected set, SendClearRequest runs even though betting has closed and adds
            // nothing back to the balance.
            SendClearRequest(true);
        }
    }

    /// <summary>
    /// Raises the blockers without the status message, then sends every local stake. This is the
    /// only call to SendExtensionRequest in this class, so bet actions during the countdown change
    /// local state only.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        DisableUI(false);
        SendAllBetRequest();
    }

    /// <summary>
    /// The server's balance is shown after the rejected clear.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest(true);
        UpdateBalance(bal);
    }

    /// <summary>
    /// Ticks once a second. At 15 seconds left it plays the last-chance cue. At 5 or less the phase
    /// becomes STOP_BETTING, which makes the Send methods refuse bets, and the no-more-bets cue
    /// plays exactly at 5. At zero the phase becomes STOP_COUNTDOWN, ending the loop. Starting from
    /// 20, the cue comes after 5 ticks and betting closes after 15.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1);
            UpdateGameTimer(1, false);
            UpdateTimer(gameTime);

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

    // Call when second counts
    public void UpdateGameTimer(int seconds, bool hideTimer)
    {
        lock (lock_)
        {
            gameTime -= seconds;
            if (gameTime < 0)
            {
                gameTime = 0;
            }
        }
    }

    /// <summary>
    /// Gives lastBet back to the balance and out of inPlay straight away. For a non-group seat, the
    /// seat's stake is also lowered and shown; for example, seat "07" at 30 with lastBet 10 drops
    /// to 20. The seat then must be in seatBetDict. The key stays even at zero.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        ISFSObject obj = new SFSObject();
        obj.PutText("seatno", seat);
        obj.PutInt("lastbet", lastBet);
        obj.PutUtfString("cmd", "clrsb");
        GameController.Instance.balance += lastBet;

        inPlay = inPlay - lastBet;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);

        if (lastBet > 0 && !Group)
        {
            var prevBal = seatBetDict[seat];
            prevBal -= lastBet;
            seatBetDict[seat] = prevBal;
            OnUndo(seat, prevBal);
        }
    }
    
    /// <summary>
    /// Each "bet" value is taken off its seat's stake and shown, and the sum is refunded. For
    /// example, undoing 10 from "05" at 20 and 10 from "15" at 10 leaves 10 and 0 and refunds 20.
    /// Every listed seat must already be in seatBetDict.
    /// </summary>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        ISFSObject obj = new SFSObject();

        int seatBal = 0;
        obj.PutSFSArray("undobets", betArray);
        obj.PutUtfString("cmd", "clrmb"); 
        int totalUndo = 0;
        if (betArray != null && betArray.Count > 0)
        {
            foreach (SFSObject dt in betArray)
            {
                int value = dt.GetInt("bet");
                string key = dt.GetText("seat");

                totalUndo += value;

                seatBal = seatBetDict[key];
                seatBal = seatBal - value;
                seatBetDict[key] = seatBal;
                OnUndo(key, seatBal);
            }
        }

        GameController.Instance.balance += totalUndo;

        inPlay = inPlay - totalUndo;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);

        GroupBtnScript.RefreshInfoUI();

        // Entries that drop to zero stay in the dictionary, so the in-play total tells when
        // nothing is staked.
        if (inPlay <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    /// <summary>
    /// Doubles the affordable seats. The first pass keeps a running total of stakes and includes
    /// seats while that total fits the balance. With balance 50 and three seats at 20, the totals
    /// are 20, 40, 60, so two seats qualify. The second pass doubles each qualifying seat within
    /// its limit and charges its old stake, here 40 in all, leaving 10.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateDoubleBet();

                ISFSObject obj = new SFSObject();
                obj.PutUtfString("cmd", "double");

                int chipsRequired = 0;
                // Keys are collected into a list first, so the second loop can write doubled
                // values without enumerating the dictionary it changes.
                List<string> slots = new List<string>();

                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    chipsRequired += entry.Value;

                    if (chipsRequired <= GameController.Instance.balance)
                    {
                        slots.Add(entry.Key);
                    }
                }

                Debug.Log("chipsRequired after: " + chipsRequired);

                int chipsRequiredX = 0;
                bool maxLimitReached = false;

                foreach (String slot in slots)
                {
                    bool maxBetReached = false;
                    int currentTotal = 0;
                    if (seatBetDict.ContainsKey(slot))
                    {
                        currentTotal = seatBetDict[slot];
                    }
                   
                    var doubledChips = currentTotal * 2;
                    
                    Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);

                    // Limit by seat length: one digit uses singleBetLimit, two doubleBetLimit and
                    // three tripleBetLimit. A seat whose doubled amount exceeds it keeps its
                    // current stake and is not charged.
                    switch (slot.Length)
                    {
                        case 1:
                            if (doubledChips > GameController.Instance.singleBetLimit)
                            {
                                maxBetReached = true;
                            }
                            break;
                        case 2:
                            if (doubledChips > GameController.Instance.doubleBetLimit)
                            {
                                maxBetReached = true;
                            }
                            break;
                        case 3:
                            if (doubledChips > GameController.Instance.tripleBetLimit)
                            {
                                maxBetReached = true;
                            }
                            break;
                    }

                    if (!maxBetReached)
                    {
                        UpdateChipsOnSeat(slot, doubledChips);
                        seatBetDict[slot] = doubledChips;
                        chipsRequiredX += currentTotal;
                    }
                    else
                    {
                        maxLimitReached = maxBetReached;
                    }
                }

                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + GameController.Instance.balance);

                // chipsRequired is the full running total, compared with the balance before the
                // charge below. In the example above, 60 > 50 shows the message, even though two
                // seats were doubled.
                if (chipsRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    
                }

                // Set after the points message, so when both apply the limit message is the one
                // left on screen.
                if (maxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                GameController.Instance.balance -= chipsRequiredX;
                inPlay = inPlay + chipsRequiredX;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Adds the current chip to a seat. For example, curChip 10 on seat "42" already holding 20
    /// makes it 30 and takes 10 from the balance. ValidateSingleBet checks the 10 against the
    /// balance and the 30 against the double limit. A failed check throws before anything changes,
    /// and the exception goes to onError.
    /// </summary>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                var tempBet = this.curChip;
                ValidateSingleBet(tempBet, seat);
                this.inPlay += tempBet;
                GameController.Instance.balance -= tempBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(this.inPlay);

                int totalBet = 0;
                //cumlative betting (need to care chips to be greater than 0)
                if (seatBetDict.ContainsKey(seat))
                {
                    totalBet = seatBetDict[seat];
                }

                totalBet = totalBet + tempBet;
                seatBetDict[seat] = totalBet;
                UpdateChipsOnSeat(seat, totalBet);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Example: a seat holding 20 set to 50 validates the difference of 30 against the balance (30
    /// + 20 = 50 against the limit). It then refunds 20 and charges 50, a net 30 from the balance.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {

        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);

                // Replaces the seat's bet instead of adding to it. The old amount goes back to the
                // balance first, then the new one is charged. The validation above is given the
                // difference, so the limit sees the new amount.
                if (seatBetDict.ContainsKey(seat))
                {
                    this.inPlay -= seatBetDict[seat];
                    GameController.Instance.balance += seatBetDict[seat];
                }

                this.inPlay += currentBet;
                GameController.Instance.balance -= currentBet;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(this.inPlay);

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

    /// <summary>
    /// Validates and charges curChip against seat, but records no stake in seatBetDict. It then
    /// calls UpdateChipsOnSeat with 0 on the object named GroupName.
    /// </summary>
    public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                var tempBet = this.curChip;
                ValidateSingleBet(tempBet, seat, true);
                this.inPlay += tempBet;
                GameController.Instance.balance -= tempBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(this.inPlay);

                int totalBet = 0;
                UpdateChipsOnSeat(GroupName, totalBet);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }
    
    /// <summary>
    /// Stakes curChip on each of ten seats in a row or column. In section 2, a row uses name as the
    /// tens digit ("3" gives "30".."39") and a column as the units digit ("3" gives
    /// "03","13",..,"93"). Section 3 adds tab × 100 and pads to three digits; tab 2, row "4" gives
    /// "240".."249". Other sections leave slotName null, which makes the validation lookup throw.
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        int total = 0;
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ISFSArray betArray = new SFSArray();
                var tempBet = this.curChip;
                string slotName = null;
                // Runs before any change, so a failure on any of the ten seats leaves all stakes
                // and the balance untouched.
                ValidateMultiBet(section, row, tab, name);
                //iterate through regions and validate
                for (int i = 0; i < 10; i++)
                {
                    slotName = null;
                    if (row)
                    {
                        switch (section)
                        {
                            case 2:
                                slotName = (i + Convert.ToInt32(name) * 10).ToString("D2");
                                break;
                            case 3:
                                    var plusX = (tab == 0)? 0: tab * 10 * 10;
                                    slotName = (plusX + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                                break;
                        }
                    }
                    else
                    {
                        switch (section)
                        {
                            case 2:
                                slotName = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                                break;
                            case 3:
                                    var plusX = (tab == 0) ? 0 : tab * 10 * 10;
                                    slotName = (plusX + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                                break;
                        }
                    }

                    // Adds to the seat's existing stake, while total counts only the new chips:
                    // ten seats at curChip 5 charge 50.
                    tempBet = this.curChip;
                    //cumlative betting (need to care chips to be greater than 0)
                    if (seatBetDict.ContainsKey(slotName))
                    {
                        tempBet += seatBetDict[slotName];
                    }

                    UpdateChipsOnSeat(slotName, tempBet);
                    seatBetDict[slotName] = tempBet;
                    total += this.curChip;
                }

                GameController.Instance.balance -= total;
                this.inPlay += total;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(this.inPlay);

                GroupBtnScript.RefreshInfoUI();

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }
    
    /// <summary>
    /// Sends every entry of seatBetDict, including keys left at zero by undo, as one "bet" request
    /// with a "bets" array of seat/bet objects.
    /// </summary>
    public void SendAllBetRequest()
    {
        ISFSArray betArray = new SFSArray();
        foreach (KeyValuePair<string, int> entry in this.seatBetDict)
        {
            ISFSObject obj = new SFSObject();
            obj.PutText("seat", entry.Key);
            obj.PutInt("bet", entry.Value);
            betArray.AddSFSObject(obj);
        }

        ISFSObject sendObj = new SFSObject();
        sendObj.PutSFSArray("bets", betArray);
        sendObj.PutUtfString("cmd", "bet");
        SFSConnect.Instance.SendExtensionRequest("bet", sendObj);

    }

    /// <summary>
    /// Refunds prevRandBets. When there are picks, the earlier stakes on the section's seats are
    /// removed from seatBetDict and their buttons zeroed. Each pick within its per-length limit is
    /// then set (replacing, not adding) and charged. For example, 30 already on "12" and "45", with
    /// three picks of 10: refund 30, clear both, set three seats to 10, charge 30.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betArray.Count > 0)
            {
                foreach (var slot in prevBetSeatList)
                {
                    seatBetDict.Remove(slot);
                    UpdateChipsOnSeat(slot, 0);
                }
            }

            ISFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", betArray);
            obj.PutInt("section", section);
            obj.PutInt("tab_index", tripleBetTabIndex);
            obj.PutUtfString("cmd", "randomBet");
            GameController.Instance.balance += prevRandBets;
            inPlay -= prevRandBets;

            int chipsRequired = 0;
            bool maxLimitReached = false;

            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject dt in betArray)
                {
                    bool maxBetReached = false;
                    int chips = dt.GetInt("bet");
                    string seat = dt.GetText("seat");

                    switch (seat.Length)
                    {
                        case 1:
                            if (chips > GameController.Instance.singleBetLimit)
                            {
                                maxBetReached = true;
                            }
                            break;
                        case 2:
                            if (chips > GameController.Instance.doubleBetLimit)
                            {
                                maxBetReached = true;
                            }
                            break;
                        case 3:
                            if (chips > GameController.Instance.tripleBetLimit)
                            {
                                maxBetReached = true;
                            }
                            break;
                    }

                    if (!maxBetReached)
                    {
                        seatBetDict[seat] = chips;
                        UpdateChipsOnSeat(seat, chips);
                        chipsRequired += chips;
                    }
                    else
                    {
                        maxLimitReached = maxBetReached;
                    }

                }
            }

            GameController.Instance.balance -= chipsRequired;
            inPlay += chipsRequired;
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);

            if (maxLimitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    public void SendClearRequest(bool rejected = false)
    {
        if (gameState == GameState.COUNTDOWN || rejected)
        {
            ISFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "clear");
            // All in-play chips go back to the balance and every seat is cleared. This only
            // happens while betting is open, or when the server has not kept the bets (its balance
            // then already holds them).
            GameController.Instance.balance += rejected ? 0 : this.inPlay;
            this.inPlay = 0;
            UpdateInPlayChips(this.inPlay);
            UpdateBalance(GameController.Instance.balance);
            Clear();
        }
    }

    /// <summary>
    /// Repeats the previous round's layout. Every current stake is refunded and its button zeroed,
    /// then previousBet is copied in and its sum charged. With balance 100, current 40 and previous
    /// 70, the check passes (70 ≤ 140), the balance goes 140 and then 70, and inPlay goes 40, 0,
    /// 70. Repeat is then disabled until the next reset.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();

                int chipsToBeReturned = 0;
                int chipsRequired = 0;
                List<string> prevSeats = new List<string>();
                List<string> prevSeats1 = new List<string>();

                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    chipsToBeReturned += entry.Value;
                    prevSeats.Add(entry.Key);
                }

                foreach (String seat in prevSeats)
                {
                    // Zeroed before the Clear, so each previously staked button is redrawn with 0
                    // even when previousBet has no entry for it.
                    seatBetDict[seat] = 0;
                    UpdateChipsOnSeat(seat, 0);
                }

                GameController.Instance.balance += chipsToBeReturned;
                
                inPlay -= chipsToBeReturned;

                seatBetDict.Clear();

                foreach (KeyValuePair<string, int> entry in previousBet)
                {
                    int value = entry.Value;
                    string key = entry.Key;
                    UpdateChipsOnSeat(key, value);
                    seatBetDict[key] = value;
                    chipsRequired += value;
                }

                GameController.Instance.balance -= chipsRequired;
                inPlay += chipsRequired;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(this.inPlay);
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when the new amount alone exceeds the balance, which is
    /// checked first. Throws MaxLimitReachedException when new plus existing stake exceeds the
    /// limit for the seat length. For example, singleBetLimit 100 with 90 on "4" and a bet of 20
    /// gives 110 and throws. Seat names of other lengths get no limit check.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {
        
        int totalValue = bet;
        if (totalValue > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        if (seatBetDict.ContainsKey(seat))
        {
            totalValue = totalValue + seatBetDict[seat];
        }

        switch (seat.Length)
        {
            case 1:
                if (totalValue > GameController.Instance.singleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case 2:
                if (totalValue > GameController.Instance.doubleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case 3:
                if (totalValue > GameController.Instance.tripleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;
        }
    }

    /// <summary>
    /// Requires five chips' worth of balance. It builds the ten single-digit seat names and checks
    /// each with ValidateSingleBet, rethrowing the first failure.
    /// </summary>
    private void ValidateOEBet(int section, bool row, int tab, string name)
    {

        int totalValue = curChip * 5;
        if (totalValue > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        //construct area
        List<string> slots = new List<string>();
        slots.Clear();
        for (int i = 0; i < 10; i++)
        {
            string slotName = null;
            if (name == "E")
            {
                slotName = (i).ToString();
                slots.Add(slotName);
            }
            else
            {
                slotName = (i).ToString();
                slots.Add(slotName);
            }
        }
        
        foreach (string slot in slots)
        {
            int tempBet = this.curChip;
            try
            {
                ValidateSingleBet(tempBet, slot);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    /// <summary>
    /// Requires ten chips' worth of balance, then checks each of the ten row or column seats, named
    /// as in SendBetArrayRequest, against its limit. Seat i is checked for one chip on top of its
    /// current stake. The first failure is rethrown and nothing is charged.
    /// </summary>
    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {
        int totalValue = curChip * 10;
        string slotName = null;
        if (totalValue > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        for (int i = 0; i < 10; i++)
        {
            int tempBet = this.curChip;
            slotName = null;
            if (row)
            {
                switch (section)
                {
                    case 2:
                        slotName = (i + Convert.ToInt32(name) * 10).ToString("D2");
                        break;
                    case 3:
                        
                                var plusX = (tab == 0) ? 0 : tab * 10 * 10;
                                slotName = (plusX + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                        break;
                }
            }
            else
            {
                switch (section)
                {
                    case 2:
                        slotName = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                        break;
                    case 3:
                            var plusX = (tab == 0) ? 0 : tab * 10 * 10;
                            slotName = (plusX + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                        break;
                }
            }

            try
            {
                ValidateSingleBet(tempBet, slotName);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }

        }
    }

    /// <summary>
    /// Pre-check for a random bet. Section 3 takes the hundred slots of the current tab; tab 2 uses
    /// indexes 200 to 299 of section3Slots. Sections 1, 2, 4, 5 and 6 copy their lists. Any other
    /// section leaves slots null and the foreach throws. The stakes already on these slots count as
    /// available, because the random request refunds them.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        var gm = GameController.Instance;

        List<string> slots = null;
        List<string> pickedSlots = new List<string>();
        int start = 0;
        int end = 0;
        if (section == 1)
        {
            start = 0;
            end = gm.section1Slots.Count;
            slots = new List<string>(gm.section1Slots);
        }        
        else if (section == 2)
        {
            start = 0;
            end = gm.section2Slots.Count;
            slots = new List<string>(gm.section2Slots);
        }
        else if (section == 3)
        {
            start = gm.tripleBetTabIndex * 100;
            end = (gm.tripleBetTabIndex + 1) * 100;
            slots = new List<string>();
            for (int i = start; i < end; i++)
            {
                slots.Add(""+gm.section3Slots[i]);
            }
        }
        else if (section == 4)
        {
            start = 0;
            end = gm.section4Slots.Count;
            slots = new List<string>(gm.section4Slots);
        }
        else if (section == 5)
        {
            start = 0;
            end = gm.section5Slots.Count;
            slots = new List<string>(gm.section5Slots);
        }
        else if (section == 6)
        {
            start = 0;
            end = gm.section6Slots.Count;
            slots = new List<string>(gm.section6Slots);
        }

        int prevTotalBet = 0;
        //iterate through slots and validate accumulated bets of seats
        foreach (string slot in slots)
        {
            if (seatBetDict.ContainsKey(slot))
            {
                prevTotalBet += seatBetDict[slot];
            }
        }

        //pick slot to bet
        for (int i = 0; i < randBetChip; i++)
        {
            int picked = UnityEngine.Random.Range(0, slots.Count);
            string pSlot = slots[picked];
            pickedSlots.Add(pSlot);
            slots.Remove(pSlot);
        }

        int tempBet = 0;
        int totalValue = 0;
        int numAvailToPlay = 0;
        ISFSArray betArray = new SFSArray();
        //iterate to validate 
        foreach (string pSlot in pickedSlots)
        {
            tempBet = this.curChip;
            totalValue += tempBet;
            if (totalValue <= (GameController.Instance.balance + prevTotalBet))
            {
                numAvailToPlay++;
            }
        }
        if (numAvailToPlay <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// The running total grows seat by seat, so the list is empty only when the first seat's stake
    /// alone exceeds the balance, or when nothing is staked. Either case throws, which OnError
    /// reports as not enough points.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int totalValue = 0;
        List<string> doubleBetSeatList = new List<string>();

        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            totalValue += entry.Value;
            if (totalValue <= (GameController.Instance.balance))
            {
                doubleBetSeatList.Add(entry.Key);
            }
        }

        if (doubleBetSeatList.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    public void ValidateRebet()
    {
        int currentBetSum = 0;
        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            currentBetSum += entry.Value;
        }

        int prevBetSum = 0;
        foreach (KeyValuePair<string, int> entry in previousBet)
        {
            prevBetSum += entry.Value;
        }

        // The previous total is checked against the balance plus the current bets, which
        // SendRebetRequest refunds before charging the repeat.
        if (prevBetSum > (GameController.Instance.balance + currentBetSum))
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Closes betting locally. With notification, UpdateMsg shows the no-more-play message and
    /// raises the blockers; without it, only the blockers go up. It also disables the close button
    /// and all four play buttons, closes the info dialog, stops the info animation and turns
    /// leftTxt red.
    /// </summary>
    private void DisableUI(bool notification = true)
    {
        DisableInputFields();
        gameState = GameState.STOP_BETTING;
        if (notification)
        {
            UpdateMsg();
        }
        else
        {
            EnableBlocker(true);
        }

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        UIManager.Instance.OnCloseInfoDialog();

        UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));

        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.INFO, false);
        EnablePlayButton(ButtonType.REPEAT, false);

        EnableInfoAnimation(false);
    }
    
    /// <summary>
    /// Only stores the new history. ShowSpinHistory draws it later from Highlight, so the new
    /// result does not appear before the wheel stops.
    /// </summary>
    private void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();

        int cnt = 0;

        foreach (SpinHistory game in dt)
        {
            spinHistoryDict.Add(cnt, game);
            cnt++;
        }
    }

    /// <summary>
    /// For each entry, the first two characters of luckyNo go to row k and the second character to
    /// row k + 10; "57" shows as "57" and "7". luckyNo needs at least two characters, and k + 10
    /// must be a valid index in gamePlayHis.
    /// </summary>
    public void ShowSpinHistory()
    {
        foreach (KeyValuePair<int, SpinHistory> entry in spinHistoryDict)
        {
            //get lucky numbers
            var luckyno = entry.Value.luckyNo;

            var doubleNo = luckyno.Substring(0, 2);
            var singleNo = luckyno.Substring(1, 1);
            UpdateGamePlayHistory(entry.Key, doubleNo);
            UpdateGamePlayHistory(entry.Key + 10, singleNo);
        }
    }

    /// <summary>
    /// Blanks the history, drops all stakes and button values, and returns the chip value to the
    /// first chip.
    /// </summary>
    public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }

    /// <summary>
    /// The dictionary is emptied before ClrAction, so its sum is zero and clear and double get
    /// disabled.
    /// </summary>
    public void Clear()
    {

        seatBetDict.Clear();
        ClrAction();

    }

    /// <summary>
    /// Clears every bet button's display and resets both rows of random buttons. The remaining
    /// stakes are summed over the buttons' seats; if that sum is zero, clear and double are
    /// disabled. Info is re-enabled in all cases.
    /// </summary>
    public void ClrAction()
    {
        int totalValue = 0;
        foreach (ButtonDC button in betButtons)
        {
            button.clear();
            if (seatBetDict.ContainsKey(button.seat))
            {
                totalValue += seatBetDict[button.seat];
            }
        }

        UIManager.Instance.OnClearLeftRandom();
        UIManager.Instance.OnClearRightRandom();

        if (totalValue <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }

        EnablePlayButton(ButtonType.INFO, true);
    }
    
    /// <summary>
    /// Polls once a frame until the countdown reaches zero, so the result spins only when the
    /// round's timer has run out. It then writes the win text and takes the server's balance before
    /// spinning. The displayed balance is refreshed later, in Res.
    /// </summary>
    IEnumerator WaitForGameOver(string lucky, int winAmount, int singleW, int doubleW, int tripleW, bool hasWin, int bal)
    {
        while (gameTime > 0)
        {
            yield return null;
        }

        if (hasWin)
        {
            UpdateWonChips(winAmount.ToString());
        }
        else
        {
            this.winTxt.text = string.Empty;
        }
        GameController.Instance.balance = bal;

        ResetHighlight();
        StartWheelRotation(lucky, winAmount, singleW, doubleW, tripleW);
    }

    /// <summary>
    /// Clears the win text, then shows win after 11 seconds.
    /// </summary>
    IEnumerator updateWin(int win)
    {
        Debug.Log(win+" win");
        this.winTxt.text = string.Empty;
        yield return new WaitForSeconds(11);
        this.winTxt.text = win.ToString();
    }


    /// <summary>
    /// Validates, then rebuilds the section's slots, records the stakes already on them, and draws
    /// chip distinct seats. Each pick is added at curChip while the running total fits balance plus
    /// those stakes. With chip 5, curChip 10, balance 20 and 10 staked, the totals are 10, 20, 30,
    /// 40, 50, so three picks fit and the result is PARTIAL. Validation failures go to onError.
    /// </summary>
    public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        int total = 0;
        ISFSArray betArray = new SFSArray();
        int prevTotalBet = 0;

        try
        {
            ValidateRandBet(section, chip);

            List<string> slots = null;
            List<string> pickedSlots = new List<string>();
            int start = 0;
            int end = 0;
            if (section == 1)
            {
                start = 0;
                end = GameController.Instance.section1Slots.Count;
                slots = new List<string>(GameController.Instance.section1Slots);
            }
            else if (section == 2)
            {
                start = 0;
                end = GameController.Instance.section2Slots.Count;
                slots = new List<string>(GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                start = GameController.Instance.tripleBetTabIndex * 100;
                end = (GameController.Instance.tripleBetTabIndex + 1) * 100;
                slots = new List<string>();
                for (int i = start; i < end; i++)
                {
                    slots.Add("" + GameController.Instance.section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                start = 0;
                end = GameController.Instance.section4Slots.Count;
                slots = new List<string>(GameController.Instance.section4Slots);
            }
            else if (section == 5)
            {
                start = 0;
                end = GameController.Instance.section5Slots.Count;
                slots = new List<string>(GameController.Instance.section5Slots);
            }
            else if (section == 6)
            {
                start = 0;
                end = GameController.Instance.section6Slots.Count;
                slots = new List<string>(GameController.Instance.section6Slots);
            }

            //calculate prevtotalbet on randslots
            List<string> prevBetSeatList = new List<string>();
            // These seats and their sum go to SendRandomBetRequest, which refunds the sum and
            // clears the seats before placing the new picks.
            foreach (string slot in slots)
            {
                if (seatBetDict.ContainsKey(slot))
                {
                    prevTotalBet += seatBetDict[slot];
                    prevBetSeatList.Add(slot);
                }
            }

            //pick slot to bet
            for (int i = 0; i < chip; i++)
            {
                int picked = UnityEngine.Random.Range(0, slots.Count);
                string pSlot = slots[picked];
                pickedSlots.Add(pSlot);
                slots.Remove(pSlot);
            }

            int tempBet = 0;
            foreach (string pSlot in pickedSlots)
            {
                tempBet = this.curChip;
                total += tempBet;
                if (total <= (GameController.Instance.balance + prevTotalBet))
                {
                    ISFSObject obj = new SFSObject();
                    obj.PutText("seat", pSlot);
                    obj.PutInt("bet", tempBet);
                    betArray.AddSFSObject(obj);
                }
            }

            //moving the UI
            SendRandomBetRequest(section, betArray, GameController.Instance.tripleBetTabIndex, prevTotalBet, prevBetSeatList, total, prevTotalBet);

        }
        catch (Exception e)
        {
            onError(e);
        }

        // FULL means every pick was affordable: all chip of them were sent (the balance here already
        // holds the charge). PARTIAL means some were sent. NONE means none were, which includes
        // validation failures.
        if (betArray.Count > 0 && betArray.Count == chip)
        {
            return RandomBet.FULL;
        }
        else if (betArray.Count > 0)
        {
            return RandomBet.PARTIAL;
        }
        else
        {
            return RandomBet.NONE;
        }
    }

    /// <summary>
    /// Clears a seat's button after an undo to zero. Normally the object named seatNo carries
    /// ButtonDC. An object without it maps "50", "100", "200" … "900" to indexes 0 to 9 of
    /// notResBtns, and any other name falls back to index 0. GameObject.Find must return an object,
    /// or the GetComponent call throws.
    /// </summary>
    private void revertUISelectionSystem(string seatNo)
    {
        if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
        {
            var btn = GameObject.Find(seatNo).GetComponent<ButtonDC>();
            btn.clear();
        }
        else
        {
            int index = 0;
            if (seatNo == "50")
                index = 0;
            else if (seatNo == "100")
                index = 1;
            else if (seatNo == "200")
                index = 2;
            else if (seatNo == "300")
                index = 3;
            else if (seatNo == "400")
                index = 4;
            else if (seatNo == "500")
                index = 5;
            else if (seatNo == "600")
                index = 6;
            else if (seatNo == "700")
                index = 7;
            else if (seatNo == "800")
                index = 8;
            else if (seatNo == "900")
                index = 9;

            var obj = GameController.Instance.notResBtns[index];
            var btn = obj.GetComponent<ButtonDC>();
            btn.clear();
        }
    }

    /// <summary>
    /// For three-digit seats, the first digit picks the tab in RightPanel, and the button is found
    /// at "InnerFrame/" plus the seat name; "347" looks in tab 3. This avoids GameObject.Find,
    /// which returns only active objects. Other seats are found by name and skipped if they have no
    /// ButtonDC.
    /// </summary>
    private void OnUndo(string seatNo, int chip)
    {
        if (seatNo.Length == 3)
        {
            string tabId = Convert.ToString(Math.Floor((Convert.ToInt32(seatNo) / 100f)) * 100);
            int panelTabId = Convert.ToInt32(seatNo.Substring(0, 1));
            tripleNumberPanelSwitch triplePanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject tab = triplePanel.GetTabById(panelTabId);
            var obj = tab.transform.Find("InnerFrame/" + seatNo);
            var btn = obj.GetComponent<ButtonDC>();
            btn.OnUndo(chip);
        }
        else if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
        {
            var btn = GameObject.Find(seatNo).GetComponent<ButtonDC>();
            btn.OnUndo(chip);
        }
    }

    /// <summary>
    /// Hides the win label whenever a stake changes. The seat must be an active object with this
    /// name, because Find returns null otherwise and the GetComponent call throws.
    /// </summary>
    public void UpdateChipsOnSeat(string seatNo, int chip)
    {
        this.EnableWinLabel(false);
        if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
        {
            var btn = GameObject.Find(seatNo).GetComponent<ButtonDC>();
            btn.valueUpdates(chip, false);
        }
    }
    
    private void HandleHistory(ISFSObject dt)
    {

    }

    /// <summary>
    /// Applies one bet update from the server. The balance and in-play come from the object, the
    /// seat's stake is replaced by "bet", and the button is redrawn. Three-digit seats are reached
    /// through the right panel's tabs, as in OnUndo.
    /// </summary>
    public void UIUpdate(ISFSObject dt)
    {
        int value = dt.GetInt("bet");
        int sectionId = dt.GetInt("section");
        string key = dt.GetText("seatno");
        GameController.Instance.balance = dt.GetInt("balance");
        this.UpdateBalance(GameController.Instance.balance);
        this.UpdateInPlayChips(dt.GetInt("inplay"));

        seatBetDict[key] = value;

        int length = key.Length;

        if (length == 3)
        {
            string tabId = Convert.ToString(Math.Floor((Convert.ToInt32(key) / 100f)) * 100);
            int panelTabId = Convert.ToInt32(key.Substring(0, 1));
            tripleNumberPanelSwitch triplePanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject tab = triplePanel.GetTabById(panelTabId);
            var obj = tab.transform.Find("InnerFrame/" + key);
            var btn = obj.GetComponent<ButtonDC>();
            btn.valueUpdates(value, false);
        }
        else
        {
            if (GameObject.Find(key).GetComponent<ButtonDC>())
            {
                var btn = GameObject.Find(key).GetComponent<ButtonDC>();
                btn.valueUpdates(value, false);
            }
        }

        return;
    }
    
    //update balance
    public void UpdateBalance(int balance)
    {
        UIManager.Instance.UpdateBalance(balance);
    }

    /// <summary>
    /// Outer and middle both come from the first digit and inner from the second, so "57" gives 5,
    /// 5 and 7, and Highlight receives "5", "5", "7". The result text is set now but kept hidden
    /// until Res reveals it. playerBonus selects the centre wheel's animation.
    /// </summary>
    public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
    {
        wheel.GetComponent<WheelDC>().CancelTweens();

        string str = luckyNo.Substring(0, 1);
        int outer = int.Parse(str);

        str = luckyNo.Substring(0, 1);
        int middle = int.Parse(str);

        str = luckyNo.Substring(1, 1);
        int inner = int.Parse(str);
        AudioManager.Instance.wheelSpinSound.Play();

        Result.text = " ";

        spinScriptCS2.temp = middle;
        spinScriptCS3.temp = inner;
        this.ShowResultTxt(luckyNo, totalWon);
        spinScriptCS2.startRotation(middle.ToString(), 2);
        spinScriptCS3.startRotation(inner.ToString(), 3);

        if (GameController.Instance.playerBonus)
        {
            wheel.GetComponent<WheelDC>().StartCenterWheelRotation("2xAnim");
        }
        else
        {
            wheel.GetComponent<WheelDC>().StartCenterWheelRotation("centreWheelAnim");
        }

        StartCoroutine(Highlight(outer.ToString(), middle.ToString(), inner.ToString(), totalWon, single, doubleW, triple));

    }

    /// <summary>
    /// Timeline after the spin starts: the highlight frame at 5 s, the middle number at 6 s, and
    /// the inner number at 7.6 s. HighlightWonNumber, the history redraw and the centre wheel stop
    /// follow at once. Totals of 900 or more also throw coins.
    /// </summary>
    IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
        yield return new WaitForSeconds(5f);
        highlight.SetActive(true);

        yield return new WaitForSeconds(1f);
        highlight.GetComponent<HighlightDC>().midHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        highlight.GetComponent<HighlightDC>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
        ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
        yield return new WaitForSeconds(1.6f);
        highlight.GetComponent<HighlightDC>().innerHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        highlight.GetComponent<HighlightDC>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;

        highlight.GetComponent<HighlightDC>().PlayHighlightAnim();

        HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
        ShowSpinHistory();

        wheel.GetComponent<WheelDC>().StopCenterWheelRotation("wheelinneranimationidle");

        if (totalBetWinChips >= 900)
        {
            wheel.GetComponent<WheelDC>().ThrowCoins();
        }
    }

    /// <summary>
    /// The text is hidden here so the number is not seen before the wheels stop.
    /// </summary>
    private void ShowResultTxt(string number, int totalWin)
    {
        Result.gameObject.SetActive(false);
        Result.text = number;
        this.EnableWinLabel(false);
        StartCoroutine(Res(number, totalWin));
    }
    /// <summary>
    /// Uses real time, unaffected by Time.timeScale, unlike the waits in Highlight. After 8 s it
    /// clears the board if betting is open and stops the spin sound. The result is scaled to zero
    /// and then popped to full size over 0.3 s, and the balance and in-play displays are refreshed.
    /// </summary>
    IEnumerator Res(string number, int totalWin)
    {
        yield return new WaitForSecondsRealtime(8f);
        ClearBtnPressed();
        AudioManager.Instance.wheelSpinSound.Stop();

        LeanTween.cancel(Result.gameObject);
        LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0).setOnComplete(() =>
        {
            Result.gameObject.SetActive(true);
            LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
        });

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
    }

    /// <summary>
    /// Blanks history rows 0 to 11, leaving their time texts, and drops the stored history.
    /// </summary>
    public void ClearHistory()
    {
        for (int i = 0; i < 12; i++)
        {
            UpdateGamePlayHistory(i, string.Empty);
        }
        spinHistoryDict.Clear();
    }

    /// <summary>
    /// STOP_COUNTDOWN ends StartCountdown's loop at its next check and makes the Send methods
    /// refuse bets.
    /// </summary>
    public void StopGame()
    {
        AudioManager.Instance.Mute(true);
        gameState = GameState.STOP_COUNTDOWN;
    }


    public void GameHistoryItemClicked(string a)
    {
        infoPanel.GetComponent<InfoPanel>().GHClicked(a);
    }

    /// <summary>
    /// selectedChip must have at least one element, since only null is checked.
    /// </summary>
    public void Reset()
    {
        if (selectedChip != null)
        {
            curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        }
    }
    
    /// <summary>
    /// Tweens the colour over 0.3 s, and does nothing for a null image.
    /// </summary>
    public void UpdateTxtColor(Image text, Color32 color)
    {
        if (text != null)
        {
            LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
        }
    }
}
