/*
 * Runs a round of a 52-card wheel betting game. It builds 52 bet buttons, each named by a suit
 * digit plus a value index of 0 to 12, and records stakes per card and per group in string-keyed
 * dictionaries. It moves chips between GameController's balance and the local inPlay total as bets
 * are placed, cleared, doubled, repeated or spread at random. A countdown coroutine lowers
 * gameTime each second, and the bet-placing Send methods act only in COUNTDOWN. The filled
 * Update...Response handlers write server figures over the local ones. Once a lucky card arrives
 * and the countdown ends, the wheels spin and timed coroutines show the result, win dialog and
 * history.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Sfs2X.Entities.Data;
using Galnevio;

/// <summary>
/// Bet state lives in seatBetDict and groupBetDict for the current round and in previousBet and
/// previousGroupBet for Repeat. Chip movement is applied locally at once, so balance, inPlay and
/// the dictionaries have to change together or the labels drift from the stakes shown on the
/// buttons.
/// </summary>
public class Game52C : MonoBehaviour, GameCentre
{
    [HideInInspector]
	public int curChip { get; set; }
	/// <summary>
	/// Chips staked this round, as tracked locally. The Send methods change it by the opposite
	/// amount to GameController.Instance.balance, except a rejected clear, where the server's
	/// balance already counts it. Response handlers show the server's in-play figure on the label
	/// without writing it here.
	/// </summary>
	public int inPlay { get; set; }

	public GameObject betSlotInfoLayer;

	public Button clearBtn, rebetBtn, infoBtn, doubleUpBtn;
	public Sprite BtnEnabled;

	public GameObject wheel;
    public GameObject highlight;
    private Animator infoAnimator;
	public Text txtInPlay, winTxt, winNameTxt, txtTimer, txtMsg, txtRoomID;
	public Image ButtonBlocker, ButtonBlocker2;
    public Transform Result;
    public GameObject scoreCadAnim;

    /// <summary>
    /// Static, so the list belongs to the type rather than to one instance. DisableInputFields,
    /// DisablePlay and ClrAction walk it, so it has to hold the live Button52C components.
    /// </summary>
    public static List<Button52C> betButtons = new List<Button52C>();
    public static List<GroupBtn52C> grpBetButtons = new List<GroupBtn52C>();
    private GameState gameState;
    private int gameTime;

	/// <summary>
	/// Number of distinct seats each left random button spreads chips over, matched by index to
	/// secLeftRandom, so that array may hold at most four buttons.
	/// </summary>
	private int[] sec2RandBetChips = new int[4]{ 5, 10, 15, 20 };
    
	public Transform[] gamePlayHis;
	public Sprite[] CardSuiteI;
    /// <summary>
    /// Guards gameTime in UpdateGameTimer.
    /// </summary>
    private readonly object lock_ = new object();

    public Sprite normalSprite, betSprite, winSprite;
    public Sprite normalPlayWinBG, wonPlayWinBG;
	public Image playWinWI;
	public Text Balance;
    public InstructionPanel instructionPanel;
	public Transform chipHighlight;

	public GameObject[] selectedChip;
	public Button[] secLeftRandom;
	public Sprite randSpritesDisabled;

	public bool FirstGame;
	public GameObject chipVPrefab;
	public Transform rowButtonPanel;
	public Transform columnButtonPanel;
	public Transform betButtonContainer;

	public GameObject winDialogPrefab;
	public GameObject windialog2X;

	[HideInInspector]
	public GameObject spinWheelCtrl0;
	[HideInInspector]
	public SpinWheelnew spinScriptCS0;
	[HideInInspector]
	public GameObject spinWheelCtrl1;
	[HideInInspector]
	public SpinWheelnew spinScriptCS1;

	public GameObject infoPanel;
	public GameObject buttonPrefab;
	public Text currentDateT;
	public Text gameVersion;
    private IEnumerator countdownTimerCo;
    private IEnumerator waitForGame;

	/// <summary>
	/// History entries keyed by their position in the server's list. UpdateGamePlayHistory uses the
	/// key as the history slot index, and entry 0 also sets the wheels' position in
	/// UpdateInitResponse.
	/// </summary>
	private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory> ();

    /// <summary>
    /// Card code to total chips on that card this round, for example "05" to 30.
    /// </summary>
    public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
    /// <summary>
    /// Group button name to chips staked on it; SendAllBetRequest expands each key to the seats its
    /// GroupBtn52C connects.
    /// </summary>
    public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
    /// <summary>
    /// Copies of the two stake dictionaries taken by UpdateResetResponse, so RepeatBtnPressed can
    /// place last round's stakes again.
    /// </summary>
    public Dictionary<string, int> previousBet = new Dictionary<string, int>();
    public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();
    /// <summary>
    /// Label for each value index, used by the result and history displays; cardName builds the
    /// same labels for the button faces.
    /// </summary>
    public string[] CardValueI = new string[13] { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
    public int gameTimeR { 
		get{
			return gameTime;
		}
		set{
			gameTime = value;
		}
	}
    /// <summary>
    /// True only during COUNTDOWN, the same state each bet-placing Send method checks.
    /// </summary>
    public bool bettingOpen { get { return gameState == GameState.COUNTDOWN; } }
    public bool powerSpinMode {
		get;set;
	} 
	public int powerSpinValue { get; set; }
    /// <summary>
    /// Returns null when no Result transform is assigned, since Unity treats a missing or destroyed
    /// object as false.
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

    /// <summary>
    /// Hides the version label and the instruction panel at start; the version text is still filled
    /// in for later display.
    /// </summary>
    void Start ()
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
    /// Keyboard control is handled only when UIManager reports keyboard input. The date and 12-hour
    /// clock label is refreshed every frame regardless.
    /// </summary>
    void Update()
    {
        if(UIManager.Instance.inputType == InputType.KEYBOARD)
        { 
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                // Focus on any control other than an InputField closes the bet input fields, as
                // does having nothing selected.
                if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                {
                    DisableInputFields();
                }
                // Arrow and shortcut keys are read only while bets are open and some object has
                // focus, because UpdateKeyMapping reads the focused Selectable.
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
        currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
    }
    void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Selectable onLeft= EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
            if (onLeft != null && onLeft.GetComponent<Button52C>())
            {
                onLeft.GetComponent<Button52C>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable onRight = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
            if ( onRight!= null && onRight.GetComponent<Button52C>())
            {
                onRight.GetComponent<Button52C>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable onUp =EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            if (onUp != null && onUp.GetComponent<Button52C>())
            {
                onUp.GetComponent<Button52C>().numberSelection();
            }
        }
        else if(Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable onDown = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            if ( onDown!= null && onDown.GetComponent<Button52C>())
            {
                onDown.GetComponent<Button52C>().numberSelection();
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
            // Escape first closes an open info panel; only an Escape with the panel already closed
            // leaves the game through the header.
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
    /// Closes the input field on every registered bet button.
    /// </summary>
    public void DisableInputFields()
    {
        foreach (Button52C b in Game52C.betButtons)
        {
            b.DisableInputField();
        }
    }
	/// <summary>
	/// Starts with fresh dictionaries and wires the four play buttons. Listeners are added, not
	/// replaced, so a second Init on the same instance would run each button's action twice per
	/// click.
	/// </summary>
	public void Init (string gID)
    {
        seatBetDict = new Dictionary<string, int>();
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();
		infoPanel.SetActive (false);
        
        clearBtn.onClick.AddListener (() => {
			AudioManager.Instance.PlayMusic(Music.UNDO);
			ClearBtnPressed();
		});
        rebetBtn.onClick.AddListener(() => {
			AudioManager.Instance.PlayMusic(Music.BUTTON);
			RepeatBtnPressed();
		});
        doubleUpBtn.onClick.AddListener (() => {
			AudioManager.Instance.PlayMusic(Music.BUTTON);
			DoubleBtnPressed();
		});
        infoBtn.onClick.AddListener(() => {
			AudioManager.Instance.PlayMusic(Music.BUTTON);
			InfoBtnPressed();
		});

		// Clear, Double and Repeat start disabled until a bet or a saved round exists.
		playWinWI.sprite = normalPlayWinBG;
		EnablePlayButton(ButtonType.CLEAR,false);
		EnablePlayButton(ButtonType.DOUBLE,false);
		EnablePlayButton(ButtonType.REPEAT,false);
        highlight.SetActive(false);

        infoAnimator = infoBtn.GetComponent<Animator>();

        // The first chip is selected by default and the highlight moves onto it, so curChip has a
        // value before the player picks a chip.
        selectedChip[0].GetComponent<HoverButton>().selected = true;

        chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
		curChip = selectedChip[0].GetComponent<HoverButton>().chips;
		selectedChip[0].GetComponent<HoverButton>().SelectChip (curChip);
        // Section 6 is the slot list that GenRandomBet draws seats from for these buttons.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 6);
		
		// The outer wheel is turned to the card value index and the mid wheel to the suit index,
		// both in UpdateInitResponse and in StartWheelRotation.
		spinWheelCtrl0 = wheel.transform.Find ("outerWheel").gameObject; 
		spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent (typeof(SpinWheelnew));
		spinWheelCtrl1 = wheel.transform.Find ("midWheel").gameObject; 
		spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

		InitBettingPanel ();
		scoreCadAnim.SetActive (false);
		// One win dialog is created per Init and reused each round. The local scale is reset after
		// parenting because SetParent keeps the world transform by default, which changes the
		// local scale under a scaled parent.
		winDialog = Instantiate (winDialogPrefab);
		winDialog.GetComponent<WinDialog> ().EnableDialog (false);
		winDialog.transform.SetParent (betSlotInfoLayer.transform);
		winDialog.transform.localScale = new Vector3 (1f, 1f, 1f);
		windialog2X.GetComponent<Windialog2X> ().EnableDialog (false);
        ResetHighlight();
        DisableInputFields();
    }
    public void ResetHighlight()
    {
        highlight.GetComponent<HighLightJJ>().Reset();
    }
	/// <summary>
	/// Builds the 52 bet buttons in four blocks of thirteen, one block per suit. Each name is the
	/// suit digit followed by the value index, so suit 2's king is "212" and suit 0's ace is "00".
	/// These names are the seat keys that UpdateChipsOnSeat, OnUndo and HighlightWonNumber look up
	/// with GameObject.Find. Every button starts with its input field closed and its chip marker
	/// hidden.
	/// </summary>
	private void InitBettingPanel ()
	{
		for (int i = 0; i < 13; i++) {
			String buttonName = "0" + i;
			GameObject buttonGO = GameObject.Instantiate (buttonPrefab, betButtonContainer);
			buttonGO.name = buttonName;
            buttonGO.GetComponent<Button52C>().DisableInputField();
            buttonGO.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI [0];
			buttonGO.GetComponent<Button52C>().valueTxt.text = cardName(i);
			buttonGO.GetComponent<Button52C>().valueChipG.SetActive(false);
		}
		for (int i = 0; i < 13; i++) {
			String buttonName = "1" + i;
			GameObject buttonGO = GameObject.Instantiate (buttonPrefab, betButtonContainer);
			buttonGO.name = buttonName;
            buttonGO.GetComponent<Button52C>().DisableInputField();
            buttonGO.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI [1];
			buttonGO.GetComponent<Button52C>().valueTxt.text = cardName(i);
			buttonGO.GetComponent<Button52C>().valueChipG.SetActive(false);
		}
		for (int i = 0; i < 13; i++) {
			String buttonName = "2" + i;
			GameObject buttonGO = GameObject.Instantiate (buttonPrefab, betButtonContainer);
			buttonGO.name = buttonName;
            buttonGO.GetComponent<Button52C>().DisableInputField();
            buttonGO.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI [2];
			buttonGO.GetComponent<Button52C>().valueTxt.text = cardName(i);
			buttonGO.GetComponent<Button52C>().valueChipG.SetActive(false);
		}
		for (int i = 0; i < 13; i++) {
			String buttonName = "3" + i;
			GameObject buttonGO = GameObject.Instantiate (buttonPrefab, betButtonContainer);
			buttonGO.name = buttonName;
            buttonGO.GetComponent<Button52C>().DisableInputField();
            buttonGO.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI [3];
			buttonGO.GetComponent<Button52C>().valueTxt.text = cardName(i);
			buttonGO.GetComponent<Button52C>().valueChipG.SetActive(false);
		}
	}

	/// <summary>
	/// Index 0 gives "A", indexes 1 to 9 give i + 1 (index 4 gives "5"), and 10, 11 and 12 give
	/// "J", "Q" and "K".
	/// </summary>
	private string cardName (int i)
	{
		string cardNameVal = string.Empty;
		switch (i) {
		case 0:
			cardNameVal = "A";
			break;
		case 10:
			cardNameVal = "J";
			break;
		case 11:
			cardNameVal = "Q";
			break;
		case 12:
			cardNameVal = "K";
			break;
		default :
			cardNameVal = (i+1).ToString();
			break;
		}
		return cardNameVal;
	}

    /// <summary>
    /// An empty code hides the result value and suit; otherwise the first character is the suit
    /// index and the rest is the value index. For "312" the suit is 3 and the value index 12, shown
    /// as "K"; for "05" the suit is 0 and the value is "6". Child 0 of Result must hold the Text
    /// and child 1 the Image, and a non-digit code makes int.Parse throw.
    /// </summary>
    public void UpdateResult (string number)
    {
        if (number != string.Empty) {
            this.Result.GetChild (0).GetComponent<Text> ().enabled = true;
            this.Result.GetChild (1).GetComponent<Image> ().enabled = true;
            // The one-digit value read first is replaced for three-character codes, whose value
            // index has two digits.
            int valueID = int.Parse (number.Substring (1, 1));
            int suitID = int.Parse (number.Substring (0, 1));
            if (number.Length == 3)
                valueID = int.Parse (number.Substring (1, 2));
            this.Result.GetChild (0).GetComponent<Text> ().text = CardValueI [valueID];
            this.Result.GetChild (1).GetComponent<Image> ().sprite = CardSuiteI [suitID];
        } else {
            this.Result.GetChild (0).GetComponent<Text> ().enabled = false;
            this.Result.GetChild (1).GetComponent<Image> ().enabled = false;
        }
	}

	/// <summary>
	/// Each button passes its own seat count. randomChip is declared inside the loop, so every
	/// closure captures a separate copy rather than the final state of the loop.
	/// </summary>
	private void initRandomBetUI (Button[] randButtons, int[] secRandBetChips, int section)
	{
		for (int i = 0; i < randButtons.Length; i++) {
			int randomChip = secRandBetChips [i];
			randButtons [i].onClick.AddListener (delegate {
				RandBet (section, randomChip);
			});
		}
	}

	/// <summary>
	/// Has no body; SendClearRequest still calls it.
	/// </summary>
	public void ClearGroupButtonValue ()
	{
	}
	
	/// <summary>
	/// Has no body; SendUndoGroupBetRequest still calls it.
	/// </summary>
	public void UpdateTotalBalanceGroup ()
	{
	}

	/// <summary>
	/// Updates the header's balance and this game's label only; callers set
	/// GameController.Instance.balance themselves before calling.
	/// </summary>
	public void UpdateBalance (int data)
	{
		UIManager.Instance.UpdateBalance (data);
		this.Balance.text = data.ToString ();
	}

	/// <summary>
	/// Places a random spread through GenRandomBet and warns whenever fewer than all requested
	/// seats were bet. On NONE after a caught exception, OnError has already set its alert, and
	/// this one then overwrites the text, so the points message is the one left showing.
	/// </summary>
	public void RandBet (int section, int randomChip)
	{
		AudioManager.Instance.PlayMusic(Music.BUTTON);
		GameController gc = GameController.Instance;
		RandomBet result = GenRandomBet (section, randomChip, OnError);
		bool placed = false, partial = false;
		switch (result) {
		case RandomBet.FULL:
			placed = true;
			break;
		
		case RandomBet.PARTIAL:
			placed = true;
			partial = true;
			break;
		
		case RandomBet.NONE:
			placed = false;
			break;
		}
		if (!placed || partial) {
			Debug.Log("show warning");
			UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
			UIManager.Instance.alertDialog.SetActive(true);
			UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText ("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
		}
	}

	/// <summary>
	/// A MaxLimitReachedException shows the limit message; every other exception type, whatever its
	/// cause, is reported as not enough points.
	/// </summary>
	public void OnError (Exception e)
	{
		if (e is MaxLimitReachedException) {
			UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
			UIManager.Instance.alertDialog.SetActive(true);
			UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText (Constants.MAX_LIMIT_REACHED);
		}else{
			UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
			UIManager.Instance.alertDialog.SetActive(true);
			UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText ("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
		}
	}

	/// <summary>
	/// Shows the disabled sprite on every left random button; interactable is left unchanged.
	/// </summary>
	public void OnClearLeftRandom ()
	{
		int t = 0;
		foreach (Button b in secLeftRandom) {
			b.GetComponent<Image>().sprite = randSpritesDisabled;
			t++;
		}
	}

	/// <summary>
	/// Returns null when no active object has that name, because GameObject.Find skips inactive
	/// objects.
	/// </summary>
	public GameObject GetSeatBySeatNo (string seatNo)
	{
		return GameObject.Find (seatNo);
	}

    /// <summary>
    /// Called from Highlight with the full card code, which must name an active object with an
    /// Animator, such as the bet button of that code from InitBettingPanel. A positive total brings
    /// the win message, sound and, four seconds later, the win dialog. Win or not, the second
    /// blocker is lifted and the close and info buttons come back.
    /// </summary>
    public void HighlightWonNumber (string number, int totalWin, int s, int d, int t)
    {
        // Win counters restart each spin; totalBetWinChips then holds the total that ShowWinDialog
        // displays.
        singleBetWinChips = 0;
        totalBetWinChips = 0;
        string s1 = number.Substring(0,1);
        string s2 = number.Substring(1,1);
        GameObject winningGameObject = GameObject.Find(number);
        winningGameObject.GetComponent<Animator>().Play("winButton");
        totalBetWinChips = totalWin;
        if (totalBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            SwitchSpritePlayWin (true);
            AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
            StartCoroutine(winHighLight(totalWin,number));
        }

        if (ButtonBlocker2) {
			ButtonBlocker2.gameObject.SetActive (false);
		}
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
		EnablePlayButton (ButtonType.INFO, true);
    }
    /// <summary>
    /// Both branches set the background, win text and name to white; only true shows the won
    /// background and the win text.
    /// </summary>
    public void SwitchSpritePlayWin (bool b)
    {
        if (b) {
			playWinWI.sprite = wonPlayWinBG;
			playWinWI.color = Color.white;
			winTxt.color = Color.white;
            winTxt.gameObject.SetActive(true);
            winNameTxt.color = Color.white;
        } else {
			playWinWI.color = Color.white;
			winTxt.color = Color.white;
			winNameTxt.color = Color.white;
			playWinWI.sprite = normalPlayWinBG;
		}
    }
    /// <summary>
    /// Delays the win dialog by four seconds after the win highlight starts.
    /// </summary>
    private IEnumerator winHighLight (int totalWin,string number)
    {
        yield return new WaitForSeconds(4f);
        ShowWinDialog();
    }
    public int singleBetWinChips { get; set; }
	public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }
	public GameObject winDialog { get; set; }
	/// <summary>
	/// A power spin value above 1 uses the 2X dialog with the multiplier; otherwise the standard
	/// dialog gets the total plus the single and double counters. Invoke names CloseWinDialog by
	/// string, so renaming that method stops the seven-second auto-close without a compile error.
	/// </summary>
	public void ShowWinDialog ()
    {
		if (powerSpinValue > 1) {
			Windialog2X win = windialog2X.GetComponent<Windialog2X> ();
			win.SetWinData (totalBetWinChips.ToString(), powerSpinValue);
			win.EnableDialog (true);
		} else {
			WinDialog win = winDialog.GetComponent<WinDialog> ();
            win.SetWinData (totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), string.Empty);
			win.EnableDialog (true);
		}
		Invoke ("CloseWinDialog", 7f);
    }
	/// <summary>
	/// Chooses the dialog from powerSpinValue as it stands now, the same test ShowWinDialog used.
	/// UpdateResetResponse also calls this to close a dialog still open at the next round.
	/// </summary>
	public void CloseWinDialog ()
	{
		if (powerSpinValue > 1) {
			windialog2X.GetComponent<Windialog2X> ().EnableDialog (false);
		} else {
			winDialog.GetComponent<WinDialog> ().EnableDialog (false);
		}
	}

    /// <summary>
    /// Enabling swaps in the BtnEnabled sprite; disabling only makes the button non-interactable
    /// and leaves its sprite as it was. The INFO button never changes sprite.
    /// </summary>
    public void EnablePlayButton (ButtonType bttonType, bool enable)
    {
        switch(bttonType)
        {
        case ButtonType.CLEAR:
			if (enable) {
				clearBtn.GetComponent<Image> ().sprite = BtnEnabled;
			} 
			clearBtn.interactable = enable;
            break;

        case ButtonType.DOUBLE:
			if (enable) {
				doubleUpBtn.GetComponent<Image> ().sprite = BtnEnabled;
			} 
			doubleUpBtn.interactable = enable;
            break;

        case ButtonType.INFO:
			infoBtn.interactable = enable;
            break;

        case ButtonType.REPEAT:
			if (enable) {
				rebetBtn.GetComponent<Image> ().sprite = BtnEnabled;
			}
			rebetBtn.interactable = enable;
            break;
        }
    }
    
	public void EnableWinLabel (bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }
    
	/// <summary>
	/// Deactivates scoreCadAnim; Highlight calls it when the spin won anything.
	/// </summary>
	public void EnableScoreAnim ()
    {
        scoreCadAnim.SetActive(false);
    }

	/// <summary>
	/// Empty data blanks the slot. A bonus of 0 or 1 hides the badge. A higher bonus
	/// shows powerValSprite[bonus - 1], so bonus 2 uses index 1.
	/// </summary>
	public void UpdateGamePlayHistory (int index, string data, int bonus)
    {
        if (data != string.Empty && !string.IsNullOrEmpty(data)) {
            // Card codes are read the same way as in UpdateResult: the suit digit first, then a
            // one- or two-digit value index.
            int suitID = int.Parse(data.Substring(0, 1));
            int valueID = int.Parse(data.Substring(1, 1));
            if (data.Length == 3) {
                valueID = int.Parse(data.Substring(1, 2));
            }
            // An empty gamePlayHis skips the display; otherwise index must be below its length.
            if (gamePlayHis.Length > 0)
            {
                // Child 0 of each slot holds the value text and the suit image; child 1 is the
                // bonus badge.
                gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Text>().text = CardValueI[valueID];
                gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[suitID];

                if (bonus != 1 && bonus != 0)
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.GetComponent<Wheel52C>().powerValSprite[bonus - 1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        } else if (gamePlayHis.Length > 0) {
            // Blanking clears the value and suit and hides the badge, the state ClearHistory puts
            // all ten slots into.
            gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
            gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = null;
            gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes to the same label as UpdateInPlayChips, taking ready-made text.
    /// </summary>
    public void UpdatePlayForChips (string chips)
    {
		txtInPlay.text = chips;
    }
    
	public void UpdateWonChips (string chips)
    {
		winTxt.text = chips;
    }

	/// <summary>
	/// Closes input fields and clears locally. SendClearRequest does nothing outside COUNTDOWN, so
	/// the key or button has no effect once betting stops.
	/// </summary>
	public void ClearBtnPressed ()
    {
		DisableInputFields ();
		SendClearRequest ();
    }
    
	/// <summary>
	/// Validation failures reach OnError, which shows the alert.
	/// </summary>
	public void RepeatBtnPressed ()
    {
		SendRebetRequest (OnError);
    }
	
	public void InfoBtnPressed ()
    {
		infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
    }
    
	/// <summary>
	/// Validation failures, including no stake fitting the balance, reach OnError.
	/// </summary>
	public void DoubleBtnPressed ()
    {
		SendDoubleRequest (OnError);
    }

	public void CancelTweens()
    {
        wheel.GetComponent<Wheel52C>().CancelTweens();
    }
	/// <summary>
	/// Wheel52C receives the value first and the mode second, the reverse of this method's
	/// parameters; the other three forwarders do the same.
	/// </summary>
	public void ShowPowerModeAfterSpin (bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel52C> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
	}
	public void ShowPowerModeOnReset (bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel52C> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
	}
	public void ShowPowerModeBeforeSpin (bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel52C> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
	}
	public void ScalePowerModeOnSpin (bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel52C> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
	}

    public void UpdateStatusMsg (string msg)
    {
		txtMsg.text = msg;
        ShowInstructionpanel();
    }
    /// <summary>
    /// Each message hides after 3 seconds; a new message cancels the earlier hide, so it shows its
    /// full time.
    /// </summary>
    public void ShowInstructionpanel()
    {
        instructionPanel.gameObject.SetActive(true);

        // CancelInvoke and Invoke find hideInstruction by name, so that method must keep its name.
        CancelInvoke("hideInstruction");
        Invoke("hideInstruction", 3f);
    }
    void hideInstruction()
    {
        instructionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Inserts "FC" at the middle of the room id, with the extra character of an odd length going
    /// to the second half. "1234" becomes "12FC34", "12345" becomes "12FC345", "7" becomes "7FC"
    /// and an empty id becomes "FC". A null id throws.
    /// </summary>
    public void UpdateRoomID (string roomid)
    {
		if (roomid.Length >= 2) {
			int halfVal = roomid.Length / 2;
			string firstHalf = roomid.Substring(0, halfVal);
			string secondHalf = roomid.Substring(halfVal, roomid.Length - (halfVal));
			roomid = firstHalf + "FC" + secondHalf;
		}else {
			roomid += "FC";
		}
		txtRoomID.text = roomid;
    }

    /// <summary>
    /// The integer division and remainder happen before Mathf.Floor, so Floor only converts to
    /// float; 75 seconds shows "01:15". Timer.Instance gets the raw seconds for its image.
    /// </summary>
    public void UpdateTimer (int sec)
    {
        string mins = Mathf.Floor((sec/60)).ToString("00");
        string secs = Mathf.Floor((sec%60)).ToString("00");
		txtTimer.text = mins + ":" + secs;
		Timer.Instance.updateImageTimer (sec);
    }

    public void UpdateInPlayChips (int inp)
    {
		txtInPlay.text = Convert.ToString (inp);
    }

    /// <summary>
    /// In COUNTDOWN the blockers drop and the player is prompted to bet with a sound; in
    /// STOP_BETTING they are raised; any other state changes nothing.
    /// </summary>
    public void UpdateMsg ()
    {
        switch (gameState) {
        case GameState.COUNTDOWN:
				AudioManager.Instance.PlayEffects (Effects.PLACE_BETS);
				EnableBlocker (false);
				UpdateStatusMsg (Constants.PLACE_YOUR_CHIPS);
				break;
            
            case GameState.STOP_BETTING:
				EnableBlocker (true);
				break;
        }
    }
    /// <summary>
    /// ButtonBlocker must be assigned; ButtonBlocker2 is optional and is checked before use.
    /// </summary>
    public void EnableBlocker (bool enabled)
    {
        if (enabled) {
			ButtonBlocker.gameObject.SetActive (true);
            if (ButtonBlocker2) {
				ButtonBlocker2.gameObject.SetActive (true);
			}
        } else {
            if (ButtonBlocker2) {
				ButtonBlocker2.gameObject.SetActive (false);
			}
			ButtonBlocker.gameObject.SetActive (false);
        }
    }
	/// <summary>
	/// Deducts a server-adjusted amount. When the balance covers it, it is simply taken. When only
	/// balance plus inPlay covers it, the player is alerted and bets are cleared first: balance
	/// 100, inPlay 50 and amount 120 clear to 150 during COUNTDOWN and leave 30. When even that
	/// falls short, the method returns with no change and no message.
	/// </summary>
	public void UpdateAdjustPointResponse (int data)
	{
		if (GameController.Instance.balance >= data) {
			GameController.Instance.balance -= data;
		}
		else if(GameController.Instance.balance < data){
			if(GameController.Instance.balance+inPlay >= data)
			{
				UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
				SendClearRequest();
				GameController.Instance.balance -= data;
			}
			else
			{
				return;
			}
		}

		UpdateBalance (GameController.Instance.balance);
		Debug.Log(data);
		UpdateStatusMsg ("Rs."+data+" has been deducted from your balance.");
	}
	/// <summary>
	/// Adds the transferred amount with no upper check and reports it.
	/// </summary>
	public void UpdateTransferPointResponse (int data)
	{
		GameController.Instance.balance += data;
		UpdateBalance (GameController.Instance.balance);
		Debug.Log(data);
		UpdateStatusMsg ("Rs."+data+" has been added to your balance.");
	}

	/// <summary>
	/// Sets up a joined round from the server's state. All bet dictionaries and the history are
	/// emptied, history entry 0 places both wheels through startRotationImmediate, and the state is
	/// chosen from the remaining time. Labels, power mode and the countdown follow. A balance of
	/// zero or less turns off UIManager's password button.
	/// </summary>
	public void UpdateInitResponse (int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted)
    {
		int i = 0;
		this.gameTime = gameTime;
		seatBetDict.Clear();
		groupBetDict.Clear ();
		spinHistoryDict.Clear ();
		previousBet.Clear ();
		previousGroupBet.Clear ();

		foreach (SpinHistory sh in spinHistory)
        {
			string lucky = sh.luckyNo;
			spinHistoryDict.Add (i, sh);
			// Only the first history entry sets the wheels; with an empty list the wheels are left
			// where they are.
			if (i == 0) {
                Debug.Log(lucky + " lucky");
				int valueID = System.Convert.ToInt32 (lucky.Substring (1, 1));
				int suitID = System.Convert.ToInt32 (lucky.Substring (0, 1));
                if (lucky.Length == 3) {
                    valueID = System.Convert.ToInt32(lucky.Substring(1, 2));
                }
                // The value index goes to the outer wheel and the suit index to the mid wheel, the
                // same split StartWheelRotation uses.
                spinScriptCS0.temp = valueID;
				spinScriptCS1.temp = suitID;
				spinScriptCS0.startRotationImmediate (valueID.ToString (), 1);
				spinScriptCS1.startRotationImmediate (suitID.ToString (), 2);
			}
			i++;
		}
		ShowSpinHistory ();

		// Five seconds or fewer is the same cut-off StartCountdown uses. DisableUI blocks the
		// board, and the UpdateMsg call further down then runs again in STOP_BETTING.
		if (gameTime <= 5) {
			gameState = GameState.STOP_BETTING;
			DisableUI (true);
		}else {
			gameState = GameState.COUNTDOWN;
        }

		UpdateBalance (balance);
		UpdateRoomID (roomID);
		UpdateTimer (gameTime);
		UpdateInPlayChips (inplay);
		UpdateMsg ();
		ShowPowerModeBeforeSpin (powerSpinMode, powerSpinValue);

		// GameController's balance is set here from the same parameter the label was drawn from,
		// so both hold the server's figure.
		GameController.Instance.balance = balance;
		if (balance <= 0) {
			UIManager.Instance.EnablePasswordButton (false);
		}

		// The enumerator is kept in countdownTimerCo so UpdateResetResponse can stop it.
		countdownTimerCo = StartCountdown ();
		StartCoroutine (countdownTimerCo);
	}

    /// <summary>
    /// Stores the power-spin values that Highlight and ShowWinDialog read later, and refreshes
    /// history data, which is drawn only at the end of Highlight. A pending WaitForGameOver is
    /// stopped first, so only the latest result waits for the countdown.
    /// </summary>
    public void UpdateLuckyResponse (string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
		powerSpinValue = powerSpinV;
		powerSpinMode = powerSpinM;
		UpdateSpinHistory (spinHistory);

		if (waitForGame != null) {
			StopCoroutine (waitForGame);
		}
		waitForGame = WaitForGameOver (luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal);
		StartCoroutine(waitForGame);
	}

	public void UpdateCheckNetworkResponse (string cmd, SFSObject obj)
    {
    }

	/// <summary>
	/// UIUpdate records the seat and takes a balance from the payload; bal then overrides it.
	/// </summary>
	public void UpdateBettingResponse (ISFSObject dt, int bal, int betInplay)
    {
		UIUpdate(dt);
		GameController.Instance.balance = bal;
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (betInplay);
    }

	/// <summary>
	/// Each array element is an object with one key, the seat, whose int value is the new doubled
	/// stake. Remove then Add sets the entry whether or not it existed.
	/// </summary>
	public void UpdateDoubleResponse (int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
		if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0) {
			foreach (SFSObject sfso in seatsChipsDoubeArr) {
				string[] arr = sfso.GetKeys ();
				string seat = arr [0];
				int val = sfso.GetInt (seat);
				UpdateChipsOnSeat (seat, val);
				seatBetDict.Remove (seat);
				seatBetDict.Add (seat, val);
			}
		}
		GameController.Instance.balance = bal;
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (betInplay);
    }

	/// <summary>
	/// Takes the server's balance and in-play figure, then empties bets and button displays without
	/// touching the balance again.
	/// </summary>
	public void UpdateClearResponse (int bal, int betInplay)
    {
		UpdateInPlayChips (betInplay);
		GameController.Instance.balance = bal;
		UpdateBalance (GameController.Instance.balance);
		Clear ();
    }

	public void UpdateStopResponse (string cmd, SFSObject obj)
    {
    }

	public void UpdateBonusResponse (bool powerMode, int powerValue)
    {
    }

	/// <summary>
	/// Starts a new round. Last round's stakes are copied into previousBet and previousGroupBet
	/// before seatBetDict is cleared below, which is what lets Repeat work; moving the clear above
	/// the copies would leave nothing to repeat. A fresh countdown enumerator is made because a
	/// finished iterator cannot restart.
	/// </summary>
	public void UpdateResetResponse (string roomID, int gameTime)
    {
        if (countdownTimerCo != null)
            StopCoroutine(countdownTimerCo);
        countdownTimerCo = StartCountdown();
        UpdateBalance(GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
		// The coroutine body runs only when it is started at the end, so it sees the state set
		// here and the gameTime set further down.
		gameState = GameState.COUNTDOWN;
		inPlay = 0;
        previousBet.Clear();
        previousGroupBet.Clear();
        if (FirstGame)
            FirstGame = false;

        if (seatBetDict.Count > 0)
        {
			EnablePlayButton (ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> pair in seatBetDict)
            {
                previousBet.Add(pair.Key, pair.Value);
            }
        }
        if (groupBetDict.Count > 0)
        {
			EnablePlayButton (ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> pair in groupBetDict)
            {
                previousGroupBet.Add(pair.Key, pair.Value);
            }
        }
        UpdateMsg();
        ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
        // ClrAction here still sees last round's seats and enables Repeat from the new snapshot;
        // the empty-table state of Clear and Double is settled by the ClrAction inside
        // SendClearRequest.
        ClrAction();
        
		UIManager.Instance.UpdateRoomID (roomID);
		this.gameTime = gameTime;
		UpdateTimer (gameTime);

		GameController.Instance.lagProcessed = false;
		seatBetDict.Clear ();
		CloseWinDialog ();
		UpdateInPlayChips(inPlay);
        // inPlay is already 0, so this clear changes no balance and only empties both dictionaries
        // and the button displays.
        SendClearRequest();
		StopCoroutine(countdownTimerCo);
		StartCoroutine(countdownTimerCo);
    }

	public void UpdateHistoryResponse (string cmd, SFSObject obj)
    {
    }

	public void UpdateBetSavedResponse (string cmd, SFSObject obj)
    {
    }

	public void UpdateClaimTicketResponse (string cmd, SFSObject obj)
    {
    }

	public void UpdateAutoClaimResponse (string cmd, SFSObject obj)
    {
    }

	public void UpdateClaimTodayTicketResponse (string cmd, SFSObject obj)
    {
    }

	public void UpdateNotClaimedResponse (string cmd, SFSObject obj)
    {
    }

	public void UpdateDeleteResponse (string cmd, SFSObject obj)
    {
    }

	/// <summary>
	/// Each element carries "seat" and "bet"; the server's stake replaces the local one, and the
	/// display follows.
	/// </summary>
	public void UpdateRebetResponse (ISFSArray seatsChipsArr, int bal, int betInplay)
    {
		if(seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
			foreach (SFSObject entity in seatsChipsArr) {
				string seat = entity.GetText ("seat");
				int val = entity.GetInt ("bet");
				UpdateChipsOnSeat (seat, val);
				seatBetDict.Remove (seat);
				seatBetDict.Add (seat, val);
			}
		}
		GameController.Instance.balance = bal;
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (betInplay);
    }

	/// <summary>
	/// A lastBet of zero or less means the seat is now empty: its UI is reverted and its entry
	/// removed. A positive lastBet becomes the seat's stake and is shown through OnUndo.
	/// </summary>
	public void UpdateClrSbResponse (int bal, string seatNo, int lastBet, int betInplay)
    {
		GameController.Instance.balance = bal;
		if (lastBet <= 0) {
			revertUISelectionSystem(seatNo);
		}
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (betInplay);
		if (seatBetDict.ContainsKey (seatNo) && lastBet <= 0) {
			seatBetDict.Remove (seatNo);
		}
		if (lastBet > 0) {
			seatBetDict.Remove (seatNo);
			seatBetDict.Add (seatNo, lastBet);
			OnUndo(seatNo, lastBet);
		}
    }

	/// <summary>
	/// Uses the same seat and bet entries as UpdateRebetResponse, followed by a refresh of the
	/// group info display.
	/// </summary>
	public void UpdateBetArrResponse (ISFSArray bets, int betInplay, int bal)
    {
		if(bets != null && bets.Count > 0)
        {
			foreach (SFSObject obj in bets) {
				int val = obj.GetInt ("bet");
				string seat = obj.GetText ("seat");
				UpdateChipsOnSeat (seat, val);
				seatBetDict.Remove (seat);
				seatBetDict.Add (seat, val);
			}
		}
		GameController.Instance.balance = bal;
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (betInplay);
        GroupBtnScript.RefreshInfoUI();
    }

	/// <summary>
	/// Entries of zero or less are removed rather than stored, so an undone seat leaves the
	/// dictionary; when none remain, Clear and Double are turned off.
	/// </summary>
	public void UpdateClrMbResponse (ISFSArray undobets, int bal, int betInplay)
    {
		if(undobets != null && undobets.Count > 0)
        {
			foreach (SFSObject obj in undobets) {
				int val = obj.GetInt ("bet");
				string seat = obj.GetText ("seat");
				UpdateChipsOnSeat (seat, val);
				seatBetDict.Remove (seat);
				if (val > 0) {
					seatBetDict.Add (seat, val);
				}
			}
		}
		GameController.Instance.balance = bal;
		Debug.Log("OnExtensionResponse : clrmb Ack..... " +betInplay);
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (betInplay);
        GroupBtnScript.RefreshInfoUI();
        if (seatBetDict.Count <= 0) {
			EnablePlayButton (ButtonType.CLEAR, false);
			EnablePlayButton (ButtonType.DOUBLE, false);
		}
    }

	/// <summary>
	/// Applies the server's random bets seat by seat, with its balance and in-play figure.
	/// </summary>
	public void UpdateRandomBetResponse (ISFSArray randomBets, int bal, int betInplay)
    {
		if(randomBets != null && randomBets.Count > 0)
        {
			foreach (SFSObject obj in randomBets) {
				int val = obj.GetInt ("bet");
				string seat = obj.GetText ("seat");
				UpdateChipsOnSeat (seat, val);
				seatBetDict.Remove (seat);
				seatBetDict.Add (seat, val);
			}
		}
		GameController.Instance.balance = bal;
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (betInplay);
    }

	public void UpdatePaySlipResponse (string cmd, SFSObject obj)
    {
    }

	/// <summary>
	/// A zero in-play total means the server took none of the bets. The clear runs as rejected, so
	/// the local inPlay is dropped without being added back to the balance.
	/// </summary>
	public void UpdateBetResponse (int bal, int betInplay)
    {
		Debug.Log("balkance: "+bal);
		Debug.Log("inplay: "+betInplay);
		if (betInplay > 0)
        {
			UpdateStatusMsg (Constants.BET_ACCEPTED);
		}
		else
        {
			UpdateStatusMsg (Constants.BET_NOT_ACCEPTED);
			SendClearRequest (true);
		}
    }

	/// <summary>
	/// DisableUI(false) sets STOP_BETTING before SendAllBetRequest, so the bet-placing methods
	/// ignore input while the table is sent.
	/// </summary>
	public void UpdateStopBettingResponse ()
    {
        DisableUI(false);
		SendAllBetRequest ();
    }

	/// <summary>
	/// Runs the same rejected clear as UpdateBetResponse, then draws the server's balance.
	/// </summary>
	public void UpdateBetNotSavedResponse (int bal)
    {
		UpdateStatusMsg (Constants.BET_NOT_ACCEPTED);
		SendClearRequest (true);
		UpdateBalance(bal);
    }

	/// <summary>
	/// Ticks once a second while time remains and the state is COUNTDOWN or STOP_BETTING. Starting
	/// from 20, it announces the last chance at 15, stops betting at 5 and sets STOP_COUNTDOWN at
	/// 0, which ends the loop. A gameTime of 0 or less at the start ends it at once.
	/// WaitForGameOver watches the same gameTime, so this loop is what releases the wheel spin.
	/// </summary>
	public IEnumerator StartCountdown ()
    {
		while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
			yield return new WaitForSeconds(1);
			UpdateGameTimer (1, false);
			UpdateTimer(gameTime);
			if (gameTime == 15) {
				AudioManager.Instance.PlayEffects (Effects.FINAL_CHANCE);
				UpdateStatusMsg (Constants.LAST_CHANCE);
			}
			// Every tick at 5 or below sets STOP_BETTING again, but the sound and message fire
			// only at exactly 5.
			if (gameTime <= 5) {
				gameState = GameState.STOP_BETTING;
				if(gameTime == 5)
				{
					AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
					UpdateStatusMsg (Constants.NO_MORE_PLAY);
				}
			}
			if (gameTime <= 0) {
				gameState = GameState.STOP_COUNTDOWN;
			}
		}
	}


    /// <summary>
    /// Lowers gameTime by seconds and floors it at 0, so a step of 10 from 3 leaves 0 instead of
    /// -7. The lock matters only for calls from other threads; coroutine calls run on the main
    /// thread.
    /// </summary>
    public void UpdateGameTimer (int seconds, bool hideTimer)
    {
		lock(lock_)
        {
			gameTime -= seconds;
			if (gameTime < 0) {
				gameTime = 0;
			}
		}
	}

    /// <summary>
    /// Refunds lastBet to the balance at once, then takes it off the seat's or group's stake; the
    /// key must already be in the matching dictionary. With "05" at 30 and lastBet 10, the seat
    /// drops to 20 and OnUndo shows 20. A lastBet of zero or less changes only balance and inPlay.
    /// </summary>
    public void SendClearSingleBetRequest (int lastBet, string seat, bool Group = false)
    {
        var outData = new SFSObject();
        outData.PutText("seatno", seat);
        outData.PutInt("lastbet", lastBet);
        outData.PutUtfString("cmd", "clrsb");
		GameController.Instance.balance += lastBet;
		inPlay -= lastBet;
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (inPlay);
		if (lastBet > 0) {
			if(Group)
			{
				int groupchips = groupBetDict[seat];
				Debug.Log(groupchips+" netCHip"+seat+" "+ groupBetDict[seat]);
				groupchips -= lastBet;
			
				
                groupBetDict[seat] = groupchips;
                OnUndo(seat, groupchips);
			}else{
				int val = seatBetDict [seat];
				val -= lastBet;
				seatBetDict [seat] = val;
                OnUndo (seat, val);
			}
		}
    }

    /// <summary>
    /// Each entry names a seat already in seatBetDict and the chips to remove from it, and the sum
    /// goes back to the balance in one step. Entries "05" 10 and "15" 20 raise the balance by 30.
    /// When inPlay falls to zero or below, Clear and Double are disabled.
    /// </summary>
    public void SendUndoGroupBetRequest (ISFSArray betArray)
    {
        var outData = new SFSObject();
		int chips = 0;
        outData.PutSFSArray("undobets", betArray);
        outData.PutUtfString("cmd", "clrmb");
        int totChips = 0;
        if (betArray != null && betArray.Count > 0) {
			foreach (SFSObject entity in betArray) {
				int val = entity.GetInt ("bet");
				string seat = entity.GetText ("seat");
				totChips += val;
				chips = seatBetDict [seat];
				chips -= val;
				seatBetDict [seat] = chips;
				OnUndo (seat, chips);
			}
		}
		GameController.Instance.balance += totChips;
		inPlay -= totChips;
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips (inPlay);
		UpdateTotalBalanceGroup ();
		if (inPlay <= 0) {
			EnablePlayButton (ButtonType.CLEAR, false);
			EnablePlayButton (ButtonType.DOUBLE, false);
		}
    }

	/// <summary>
	/// Doubles stakes in dictionary order while the running total of stakes still fits the balance,
	/// with group stakes following seat stakes in the same total. With balance 50 and three seats
	/// of 20, the totals are 20, 40 and 60. The first two seats double, 40 is charged, and the
	/// not-enough message shows because 60 exceeds 50.
	/// </summary>
	public void SendDoubleRequest (Action<Exception> onError)
    {
		if (gameState == GameState.COUNTDOWN) {
			try {
				ValidateDoubleBet ();
				var obj = new SFSObject ();
				obj.PutUtfString ("cmd", "double");
				int chipsRequired = 0;
				List<string> seats = new List<string> ();
				foreach (KeyValuePair<string, int> pair in seatBetDict) {
					chipsRequired += pair.Value;
					if (chipsRequired <= GameController.Instance.balance) {
						seats.Add (pair.Key);
					}
				}
				if (groupBetDict.Count > 0) {
					foreach (KeyValuePair<string, int> pair in groupBetDict) {
						chipsRequired += pair.Value;
						if (chipsRequired <= GameController.Instance.balance) {
							seats.Add (pair.Key);
						}
					}
				}
                    Debug.Log("chipsRequired after: " + chipsRequired);
                int chipsRequired1 = 0;
				bool limit = false;
				// Every seat is checked before any is doubled, so a seat over the limit leaves all unchanged.
				if (seats.Exists (s => (seatBetDict.ContainsKey (s) ? seatBetDict [s] : groupBetDict [s]) * 2 > GameController.Instance.singleBetLimit)) {
					throw new MaxLimitReachedException ();
				}
				foreach (string seat in seats) {
					bool limitTmp = false;
					int val = 0;
					if (seatBetDict.ContainsKey (seat)) {
						val = seatBetDict [seat];
					}else if (groupBetDict.ContainsKey (seat)) {
						val = groupBetDict [seat];
					}
					int doubledChips = val * 2;
					Debug.Log("doubledChips: "+doubledChips+",tripleBetLimit: "+GameController.Instance.tripleBetLimit);
					if (doubledChips > GameController.Instance.singleBetLimit) {
                        throw new MaxLimitReachedException();
					}
					if (!limitTmp) {
						UpdateChipsOnSeat (seat, doubledChips);
						// isGroupKey recognises keys only for GameJJ1, Game16C, Game52C and RT1. For any
						// other game type it returns false, and the doubled value is written to
						// seatBetDict.
						if (isGroupKey (seat)) {
							groupBetDict [seat] = doubledChips;
						}else {
							seatBetDict [seat] = doubledChips;
						}
						// Only the added half is charged: a seat of 20 doubled to 40 costs 20.
						chipsRequired1 += val;
					}else {
						limit = limitTmp;
					}
				}
				Debug.Log ("chipsRequired: " + chipsRequired + ", balance: " + GameController.Instance.balance);
				if (chipsRequired > GameController.Instance.balance) {
					UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
				}
				if (limit) {
					UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
				}
				GameController.Instance.balance -= chipsRequired1;
				inPlay += chipsRequired1;
				UpdateBalance (GameController.Instance.balance);
				UpdateInPlayChips (inPlay);
			}catch (Exception e)
            {
				onError(e);
			}
		}
    }
    /// <summary>
    /// Adds one curChip to the seat: with curChip 10 and 20 already on "05", the stake becomes 30
    /// if the balance holds 10 and the limit allows 30. Validation runs before any change, so a
    /// rejected bet leaves balance, inPlay and the seat untouched.
    /// </summary>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int currentBet = curChip;

                ValidateSingleBet(curChip, seat);

                inPlay += currentBet;
                GameController.Instance.balance -= currentBet;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                int chips = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    chips=seatBetDict[seat];
                }
                chips += currentBet;
                seatBetDict[seat] = chips;
                UpdateChipsOnSeat(seat, chips);
                
            }catch(Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sets the seat to an absolute stake, validating only the difference against the balance.
    /// Raising "05" from 20 to 50 checks 30 against the balance and 50 against the limit, refunds
    /// 20 and charges 50, a net cost of 30. A lower target gives a negative difference, which
    /// passes the balance check whenever the balance is not negative.
    /// </summary>
    public void SendBetRequest (string seat, int currentBet, Action<Exception> onError)
    {
		if (gameState == GameState.COUNTDOWN) {
			try {
				ValidateSingleBet (currentBet - (seatBetDict.ContainsKey (seat) ? seatBetDict [seat] : 0), seat);
				if (seatBetDict.ContainsKey (seat)) {
					inPlay -= seatBetDict [seat];
					GameController.Instance.balance += seatBetDict [seat];
				}
				inPlay += currentBet;
				GameController.Instance.balance -= currentBet;
				UpdateBalance (GameController.Instance.balance);
				UpdateInPlayChips (inPlay);
				seatBetDict [seat] = currentBet;
				UpdateChipsOnSeat (seat, currentBet);
			}catch (Exception e)
            {
				Debug.Log(e.ToString());
				onError (e);
			}
		}
    }

    /// <summary>
    /// Group stakes are stored under seat in groupBetDict but drawn on the object named GroupName,
    /// and UpdateChipsOnSeat needs a Button52C on that object. The click sound plays even when
    /// betting is closed.
    /// </summary>
    public void SendGroupBetRequest (string seat, string GroupName,  Action<Exception> onError)
    {
		AudioManager.Instance.PlayMusic(Music.BUTTON);
		if (gameState == GameState.COUNTDOWN) {
			try {
                int currentBet = curChip;
				ValidateSingleBet (curChip, seat,true);
				inPlay += currentBet;
				GameController.Instance.balance -= currentBet;
				UpdateBalance (GameController.Instance.balance);
				UpdateInPlayChips (inPlay);
				int chips = 0;

				if (groupBetDict.ContainsKey (seat)) {
					chips = groupBetDict [seat];
				}
				chips += currentBet;
				groupBetDict [seat] = chips;
				UpdateChipsOnSeat(GroupName, chips);
			}catch (Exception e)
            {
				Debug.Log(e.ToString());
				onError (e);
			}
		}
    }

    /// <summary>
    /// Runs ValidateMultiBet for a row or column of seats and reports the first failure through
    /// onError.
    /// </summary>
    public void SendBetArrayRequest (int section, bool row, int tab, string name, Action<Exception> onError)
    {
		if (gameState == GameState.COUNTDOWN) {
			try {
                int amountRequired = 0;
				ISFSArray betArray = new SFSArray ();
				int betChips = curChip;
				ValidateMultiBet(section, row, tab, name);
				GameController.Instance.balance -= amountRequired;
				inPlay += amountRequired;
				UpdateBalance (GameController.Instance.balance);
				UpdateInPlayChips (inPlay);
            } catch (Exception e) {
				Debug.Log(e.ToString());
				onError(e);
			}
		}
    }

    /// <summary>
    /// Sends every stake to the server in one "bet" request, whatever the game state. A single seat
    /// becomes one entry with group id "FC_GRP1" and a one-seat list. A group becomes one entry
    /// whose id ends in the count of its connected seats (four seats give "FC_GRP4"); it lists
    /// every connected seat and carries the group's whole stake as its bet. Empty dictionaries
    /// still send an empty bets array.
    /// </summary>
    public void SendAllBetRequest ()
    {
        var betArray = new SFSArray();
        Debug.Log(groupBetDict.Count +" g s "+seatBetDict.Count);
        foreach (KeyValuePair<string, int> pair in seatBetDict)
        {
            var bet = new SFSObject();
            var betData = new SFSObject();
            var holderArray = new SFSArray();
            betData.PutText("group_id", "FC_GRP1");
            bet.PutText("seat", pair.Key);
            holderArray.AddSFSObject(bet);
            betData.PutSFSArray("seats", holderArray);
            betData.PutInt("bet", pair.Value);
            betArray.AddSFSObject(betData);
        }
        if (groupBetDict.Count > 0)
        {
            foreach (KeyValuePair<string, int> pair in groupBetDict)
            {
                // Group keys must name a scene object carrying GroupBtn52C. Otherwise Find
                // returns null and this line throws.
                GroupBtn52C gBtn = GameObject.Find(pair.Key).GetComponent<GroupBtn52C>();
                var bet = new SFSObject();
                var holderArray = new SFSArray();
                
                bet.PutText("group_id", "FC_GRP"+gBtn.ConnectButtons.Length);
                foreach (string seatNo in gBtn.ConnectButtons)
                {
                    var tempSeat = new SFSObject();
                    
                    tempSeat.PutText("seat", seatNo);
                    holderArray.AddSFSObject(tempSeat);
                }
                bet.PutSFSArray("seats", holderArray);
                bet.PutInt("bet", pair.Value);
                betArray.AddSFSObject(bet);
            }
        }
        ISFSObject outData = new SFSObject();
        outData.PutSFSArray("bets", betArray);
        outData.PutUtfString("cmd", "bet");
        SFSConnect.Instance.SendExtensionRequest("bet", outData);
    }
	/// <summary>
	/// Replaces the bets in a random section. When there are new bets, the earlier seats in the
	/// section are removed and zeroed on screen, and their total, prevRandBets, is refunded. Each
	/// new seat is kept only within the limit chosen by the length of its code; skipped seats raise
	/// the limit message. For balance 80, prevRandBets 20 and three new bets of 10, the balance
	/// becomes 100 and then 70.
	/// </summary>
	public void SendRandomBetRequest (int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
		if (gameState == GameState.COUNTDOWN) {
            if (betArray.Count > 0)
            {
                foreach (string s in prevBetSeatList)
                {
                    seatBetDict.Remove(s);
                    UpdateChipsOnSeat(s, 0);
                }
            }
            SFSObject outData = new SFSObject();
			outData.PutSFSArray("bets", betArray);
			outData.PutInt("section", section);
			outData.PutInt("tab_index", tripleBetTabIndex);
			outData.PutUtfString("cmd", "randomBet");
            GameController.Instance.balance += prevRandBets;
            inPlay -= prevRandBets;
            int replacedChips = 0;
			bool limitReached = false;
			if (betArray != null && betArray.Count > 0) {
				foreach (SFSObject entity in betArray) {
					bool limitTmp = false;
					int val = entity.GetInt ("bet");
					string key = entity.GetText ("seat");
					// This game's seat codes have two or three characters, so "05" is held to
					// doubleBetLimit and "012" to tripleBetLimit. A one-character key uses
					// singleBetLimit, and any longer key gets no limit check.
					switch (key.Length) {
					case 1:
						if (val > GameController.Instance.singleBetLimit) {
							limitTmp = true;
						}
						break;
					case 2:
						if (val > GameController.Instance.doubleBetLimit) {
							limitTmp = true;
						}
						break;
					case 3:
						if (val > GameController.Instance.tripleBetLimit) {
							limitTmp = true;
						}
						break;
					}
					if (!limitTmp) {
						seatBetDict [key] = val;
						UpdateChipsOnSeat (key, val);
						replacedChips += val;
					}else {
						limitReached = limitTmp;
					}
				}
			}
			GameController.Instance.balance -= replacedChips;
			inPlay += replacedChips;
            UpdateBalance(GameController.Instance.balance);
			UpdateInPlayChips(inPlay);

            if (limitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }

		}
    }

    /// <summary>
    /// Acts only during COUNTDOWN, or whatever the state when the server rejected the bets. It
    /// returns all of inPlay to the balance (a rejection's balance, from the server, already holds
    /// it) and empties both bet dictionaries and the button display.
    /// </summary>
    public void SendClearRequest (bool rejected = false)
    {
		if (gameState == GameState.COUNTDOWN || rejected) {

			var outData = new SFSObject ();
			outData.PutUtfString ("cmd", "clear");
			GameController.Instance.balance += rejected ? 0 : inPlay;
			inPlay = 0;
			UpdateInPlayChips (inPlay);
			UpdateBalance (GameController.Instance.balance);
			ClearGroupButtonValue ();
            Clear ();
		}
    }

	/// <summary>
	/// Swaps this round's stakes for last round's. Current stakes are refunded and zeroed on
	/// screen, then previousBet and previousGroupBet are placed and charged. With 30 staked, 50
	/// saved and a balance of 100, the balance goes to 130 and then to 80, and inPlay goes from 30
	/// to 0 to 50. Repeat is then turned off.
	/// </summary>
	public void SendRebetRequest (Action<Exception> onError)
    {
		if (gameState == GameState.COUNTDOWN) {
			try {
				int chipsRequired = 0;
				int chipsRequired1 = 0;
				List<string> seats = new List<string> ();
				List<string> seats1 = new List<string> ();
				ValidateRebet ();

				foreach (KeyValuePair<string, int> pair in seatBetDict) {
					chipsRequired += pair.Value;
					seats.Add (pair.Key);
				}
				foreach (string s in seats) {
					seatBetDict [s] = 0;
					UpdateChipsOnSeat (s, 0);
				}
				seats1 = new List<string> ();
				foreach (KeyValuePair<string, int> pair in groupBetDict) {
					chipsRequired += pair.Value;
					seats1.Add (pair.Key);
				}
				foreach (string s in seats1) {
					groupBetDict [s] = 0;
					UpdateChipsOnSeat (s, 0);
				}
				GameController.Instance.balance += chipsRequired;
				inPlay -= chipsRequired;
				// Only seatBetDict is cleared; group keys keep their zero entries unless
				// previousGroupBet sets them again.
				seatBetDict.Clear ();

                foreach (KeyValuePair<string, int> pair in previousBet) {
					int val = pair.Value;
					string seat = pair.Key;
					UpdateChipsOnSeat (seat, val);
					seatBetDict [seat] = val;
					chipsRequired1 += val;
				}
				foreach (KeyValuePair<string, int> pair in previousGroupBet) {
					int val = pair.Value;
					string seat = pair.Key;
					UpdateChipsOnSeat (seat, val);
					groupBetDict [seat] = val;
					chipsRequired1 += val;
				}

				GameController.Instance.balance -= chipsRequired1;
				inPlay += chipsRequired1;
				UpdateBalance (GameController.Instance.balance);
				UpdateInPlayChips (inPlay);
				EnablePlayButton (ButtonType.REPEAT, false);
			}catch (Exception e) {
				onError (e);
			}
		}
    }

	/// <summary>
	/// The bet alone is compared with the balance, while the seat's total after the bet is compared
	/// with singleBetLimit. With a limit of 100, a seat holding 90 and a bet of 20 total 110 and
	/// throw MaxLimitReachedException. groupB picks groupBetDict instead of seatBetDict.
	/// </summary>
	public void ValidateSingleBet (int bet, string seat, bool groupB = false)
    {
        int chips = bet;
        if (chips > GameController.Instance.balance) {
			throw new NotEnoughCoinsException ();
		}
		if ((groupB ? groupBetDict : seatBetDict).ContainsKey(seat)) {
			chips += (groupB ? groupBetDict : seatBetDict) [seat];
		}
		if (chips > GameController.Instance.singleBetLimit) {
			throw new MaxLimitReachedException ();
		}
    }

	/// <summary>
	/// Requires five chips' worth of balance, then checks seats "0" to "9" for one chip each; with
	/// curChip 10 it needs 50.
	/// </summary>
	private void ValidateOEBet (int section, bool row, int tab, string name)
    {
        int amountRequired = curChip * 5;
		if (amountRequired > GameController.Instance.balance) {
			throw new NotEnoughCoinsException ();
		}
		List<string> seats = new List<string> ();
		seats.Clear ();
		for (int i = 0; i < 10; i++) {
			string seat = null;
			if (name == "E") {
				seat = i.ToString (); 
				seats.Add (seat);
			} else {
				seat = i.ToString ();
				seats.Add (seat);
			}
		}
		foreach (string s in seats) {
			int tempChips = curChip;
			try {
				ValidateSingleBet (tempChips, s);
			} catch (Exception e) {
				Debug.Log(e.ToString());
				throw e;
			}
		}
    }

	/// <summary>
	/// A row checks seats "0t", "1t" and "2t" for tab t and needs three chips of balance; a column
	/// checks "t0" to "t3" and needs four. For tab 5 as a row, the seats are "05", "15" and "25".
	/// Each seat is then checked on its own by ValidateSingleBet, and the first failure is
	/// rethrown.
	/// </summary>
	public void ValidateMultiBet (int section, bool row, int tab, string name)
    {
        int amountRequired = curChip * 10;
		string seat = null;
		if (row) {
			for (int i = 0; i < 3; i++) {
				amountRequired = curChip * 3;
				if (amountRequired > GameController.Instance.balance) {
					throw new NotEnoughCoinsException ();
				}
				seat = i + string.Empty + tab;
				try {
					ValidateSingleBet(curChip, seat);
				} catch (Exception e) {
					Debug.Log(e.ToString());
					throw e;
				}
			}
		} else {
			for (int i = 0; i < 4; i++) {
				amountRequired = curChip * 4;
				if (amountRequired > GameController.Instance.balance) {
					throw new NotEnoughCoinsException ();
				}
				seat = tab + string.Empty + i;
				try {
					ValidateSingleBet(curChip, seat);
				} catch (Exception e) {
					Debug.Log(e.ToString());
					throw e;
				}
			}
		}
    }
    /// <summary>
    /// Repeats the seat choice that GenRandomBet makes, with its own random picks, and fails only
    /// if not even one seat is affordable. With curChip 10, balance 25 and nothing staked in the
    /// section, the running totals 10, 20 and 30 let two seats through, so it passes. Sections
    /// outside 1 to 6 leave slots null, and the loop below then throws.
    /// </summary>
    public void ValidateRandBet (int section, int randBetChip)
    {
        List<string> slots = null;
        List<string> randBets = new List<string> ();
        int start = 0;
		int end = 0;
		if (section == 1) {
			start = 0;
			end = GameController.Instance.section1Slots.Count;
			slots = new List<string> (GameController.Instance.section1Slots);//to remove call by reference
		} else if (section == 2) {
			start = 0;
			end = GameController.Instance.section2Slots.Count;
			slots = new List<string> (GameController.Instance.section2Slots);
		} else if (section == 3) {
			// Section 3 takes the hundred entries of section3Slots for the current tab: tab 2 uses
			// indexes 200 to 299.
			start = GameController.Instance.tripleBetTabIndex * 100;
			end = (GameController.Instance.tripleBetTabIndex + 1) * 100;
			slots = new List<string> ();
			for (int a = start; a < end; a ++) {
				slots.Add (GameController.Instance.section3Slots [a].ToString());
			}
		} else if (section == 4) {
			start = 0;
			end = GameController.Instance.section4Slots.Count;
			slots = new List<string> (GameController.Instance.section4Slots);
		} else if (section == 5) {
			start = 0;
			end = GameController.Instance.section5Slots.Count;
			slots = new List<string> (GameController.Instance.section5Slots);
		} else if (section == 6) {
			start = 0;
			end = GameController.Instance.section6Slots.Count;
			slots = new List<string> (GameController.Instance.section6Slots);
		}
        int prevChips = 0;
        foreach (string seat in slots)
        {
			if (seatBetDict.ContainsKey(seat))
            {
				prevChips += seatBetDict [seat];
			}
		}
		// Random.Range with int bounds excludes the upper bound, and each chosen seat is removed
		// from slots, so the picks are distinct.
		for (int i = 0; i < randBetChip; i++)
        {
			int randomSeat = UnityEngine.Random.Range(0 , slots.Count);
			string seat = slots[randomSeat];
			randBets.Add (seat);
			slots.Remove (seat);
		}
		int reqChips = 0;
		int count = 0;
        ISFSArray betArray = new SFSArray();
		foreach (string seat in randBets)
        {
			reqChips += curChip;
			if (reqChips <= GameController.Instance.balance + prevChips) {
				count++;
			}
		}
		if (count <= 0) {
			throw new NotEnoughCoinsException ();
		}
    }
	/// <summary>
	/// Throws when no stake fits the balance in the running-total order SendDoubleRequest uses,
	/// which includes the case of no stakes at all.
	/// </summary>
	public void ValidateDoubleBet ()
    {
		int chipsRequired = 0;
		List<string> seats = new List<string> ();
		foreach (KeyValuePair<string, int> pair in seatBetDict) {
			chipsRequired += pair.Value;
			if (chipsRequired <= GameController.Instance.balance) {
				seats.Add (pair.Key);
			}
		}
		foreach (KeyValuePair<string, int> pair in groupBetDict) {
			chipsRequired += pair.Value;
			if (chipsRequired <= GameController.Instance.balance) {
				seats.Add (pair.Key);
			}
		}
		if (seats.Count <= 0) {
			throw new NotEnoughCoinsException ();
		}
    }
    /// <summary>
    /// Compares the previous round's total with the balance plus the current bets, which
    /// SendRebetRequest refunds first.
    /// </summary>
    public void ValidateRebet ()
    {
		int chipsRequired = 0;
		int chipsRequired1 = 0;

		foreach (KeyValuePair<string, int> pair in seatBetDict) {
			chipsRequired += pair.Value;
		}
		foreach (KeyValuePair<string, int> pair in previousBet) {
			chipsRequired1 += pair.Value;
		}
		foreach (KeyValuePair<string, int> pair in groupBetDict) {
			chipsRequired += pair.Value;
		}
		foreach (KeyValuePair<string, int> pair in previousGroupBet) {
			chipsRequired1 += pair.Value;
		}

        // Balance 20, with 30 staked now and 50 saved, passes, since 50 is not more than 20 + 30.
        if (chipsRequired1 > GameController.Instance.balance + chipsRequired)
        {
                throw new NotEnoughCoinsException();
		}
    }

	/// <summary>
	/// STOP_BETTING is set first, so UpdateMsg takes its blocking branch and both paths raise the
	/// blockers. Input fields, the close button, the info dialog and all four play buttons are
	/// turned off, and the win display is reset.
	/// </summary>
	private void DisableUI (bool notification = true)
    {
        DisableInputFields();
        gameState = GameState.STOP_BETTING;
        if (notification) {
			UpdateMsg ();
		} else {
			EnableBlocker (true);
		}

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        UIManager.Instance.OnCloseInfoDialog();
		EnablePlayButton (ButtonType.CLEAR, false);
		EnablePlayButton (ButtonType.DOUBLE, false);
		EnablePlayButton (ButtonType.INFO, false);
		EnablePlayButton (ButtonType.REPEAT, false);
		EnableWinLabel (false);
		SwitchSpritePlayWin (false);
    }
	
	/// <summary>
	/// Passes the flag to clearPlay on every registered bet button.
	/// </summary>
	public void DisablePlay (bool enable)
    {
		foreach (Button52C button in betButtons) {
			button.clearPlay (enable);
		}
	}
	
	/// <summary>
	/// Rebuilds the history keyed by list position; the screen is updated separately by
	/// ShowSpinHistory.
	/// </summary>
	private void UpdateSpinHistory (List<SpinHistory> dt)
    {
		spinHistoryDict.Clear ();
		int i = 0;
		foreach (SpinHistory sh in dt) {
			spinHistoryDict.Add (i, sh);
			i++;
		}
	}

	/// <summary>
	/// Each key is used as a slot index into gamePlayHis, so the history list may not be longer
	/// than that array.
	/// </summary>
	public void ShowSpinHistory() {
		foreach (KeyValuePair<int, SpinHistory> entry in spinHistoryDict) {
			string bet = entry.Value.luckyNo;
			int bonus = entry.Value.bonusSpin;
			UpdateGamePlayHistory (entry.Key, bet, bonus);
		}
	}

    /// <summary>
    /// For Game52C, a key counts as a group key only if groupBetDict already holds it. RT1 treats
    /// any key other than "0" to "37" as a group key, and GameJJ1 and Game16C recognise seven fixed
    /// names.
    /// </summary>
    bool isGroupKey(string key)
    {
        bool ischeck = false;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ1:
            case UIManager.GameType.Game16C:
                {
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                    {
                        ischeck = true;
                    }
                    else
                        ischeck = false;
                }
                break;
            case UIManager.GameType.Game52C:
                ischeck = groupBetDict.ContainsKey(key);
                break;
            case UIManager.GameType.RT1:
                {
                    if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10" || key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19" || key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || key == "34" || key == "35" || key == "36")
                    {
                        ischeck = false;
                    }
                    else
                        ischeck = true;
                }
                break;
        }
        return ischeck;
    }

    /// <summary>
    /// Resets the whole table: history slots, stakes and the current chip. The balance is not
    /// touched.
    /// </summary>
    public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }

    /// <summary>
    /// Empties both stake dictionaries and redraws the buttons; balance and inPlay are left to the
    /// caller.
    /// </summary>
    public void Clear()
    {
        seatBetDict.Clear();
        groupBetDict.Clear();
        ClrAction();
    }

    /// <summary>
    /// Clears every bet button's display, then sets the play buttons. Repeat follows whether a
    /// saved round exists, Clear and Double are disabled when no button seat has chips, and Info is
    /// turned on. Clear and Double are never enabled here.
    /// </summary>
    public void ClrAction()
    {
        int totChips = 0;
        foreach (Button52C btn in Game52C.betButtons)
        {
            btn.Clear();
            if (seatBetDict.ContainsKey(btn.seat))
            {
                totChips += seatBetDict[btn.seat];
            }
        }
        if (previousBet.Count > 0 || previousGroupBet.Count > 0)
        {
			EnablePlayButton (ButtonType.REPEAT, true);
		}
		else
        {
			EnablePlayButton (ButtonType.REPEAT, false);
		}

        if (totChips <= 0)
        {
			EnablePlayButton (ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
		}
		EnablePlayButton (ButtonType.INFO, true);
    }

	/// <summary>
	/// Polls each frame until the countdown reaches zero, so the result waits however early it
	/// arrives. It then shows or blanks the win amount, stores the server balance and starts the
	/// spin.
	/// </summary>
	private IEnumerator WaitForGameOver (string lucky, int winAmount, int singleW, int doubleW, int tripleW, bool hasWin, int balance)
    {
		while (this.gameTime > 0) {
			yield return null;
		}
		if(hasWin)
        {
			UpdateWonChips(winAmount.ToString());
		}
		else
        {
			winTxt.text = String.Empty;
		}
		
        GameController.Instance.balance = balance;
        ResetHighlight();
        StartWheelRotation (lucky, winAmount, singleW, doubleW, tripleW);
	}

	/// <summary>
	/// Blanks the win text and restores it eleven seconds later.
	/// </summary>
	private IEnumerator updateWin (int win)
	{
		Debug.Log(win+" win");
		winTxt.text = string.Empty;
		yield return new WaitForSeconds (11f);
		winTxt.text = win.ToString();
	}

	/// <summary>
	/// Picks chip distinct seats at random from the section and offers each one curChip while the
	/// running total fits the balance plus the chips already in that section. With balance 25, 10
	/// already in the section, curChip 10 and five seats, the totals 10, 20 and 30 fit 35 but 40
	/// does not. Three seats go, and the result is PARTIAL. A validation failure goes to onError
	/// and yields NONE.
	/// </summary>
	public RandomBet GenRandomBet (int section, int chip, Action<Exception> onError)
    {
		int lastBet = 0,
            prevChips = 0;
        ISFSArray betArray = new SFSArray();
        try {
			
            
	        ValidateRandBet (section, chip);
            List<string> slots = null;
            List<string> randBets = new List<string>();
            int start = 0;
            int end = 0;
			if (section == 1) {
				start = 0;
				end = GameController.Instance.section1Slots.Count;
				slots = new List<string> (GameController.Instance.section1Slots);//to remove call by reference
			} else if (section == 2) {
				start = 0;
				end = GameController.Instance.section2Slots.Count;
				slots = new List<string> (GameController.Instance.section2Slots);
			} else if (section == 3) {
				start = GameController.Instance.tripleBetTabIndex * 100;
				end = (GameController.Instance.tripleBetTabIndex + 1) * 100;
				slots = new List<string> ();
				for (int a = start; a < end; a ++) {
					slots.Add (GameController.Instance.section3Slots [a].ToString());
				}
			}else if (section == 4) {
				start = 0;
				end = GameController.Instance.section4Slots.Count;
				slots = new List<string> (GameController.Instance.section4Slots);
			}else if (section == 5)
            {
				start = 0;
				end = GameController.Instance.section5Slots.Count;
				slots = new List<string> (GameController.Instance.section5Slots);
			}else if (section == 6) {
				start = 0;
				end = GameController.Instance.section6Slots.Count;
				slots = new List<string> (GameController.Instance.section6Slots);
			}
			List<string> prevBetSeatList = new List<string> ();
			// These seats and their total are what SendRandomBetRequest clears and refunds before
			// placing the new spread.
			foreach (string seat in slots) {
				if (seatBetDict.ContainsKey(seat)) {
					prevChips += seatBetDict [seat];
                    prevBetSeatList.Add(seat);
				}
            }
			for (int i = 0; i < chip; i++) {
				int randomSeat = UnityEngine.Random.Range(0 , slots.Count);
				string seat = slots [randomSeat];
				randBets.Add (seat);
				slots.Remove (seat);
			}
            foreach (string seat in randBets)
            {
				lastBet += curChip;
				if (lastBet <= GameController.Instance.balance + prevChips) {
					var obj = new SFSObject ();
					obj.PutText("seat", seat);
					obj.PutInt("bet", curChip);
					betArray.AddSFSObject(obj);
				}
			}
			SendRandomBetRequest(section, betArray, GameController.Instance.tripleBetTabIndex, prevChips, prevBetSeatList, lastBet, prevChips);
		} catch (Exception e) {
			onError(e);
		}
        // This runs after SendRandomBetRequest, whose charge is already in the balance, so FULL is
        // read from the seats sent: all chip of them.
        if (betArray.Count > 0 && betArray.Count == chip)
        {
			return RandomBet.FULL;
		}else if (betArray.Count > 0)
        {
			return RandomBet.PARTIAL;
		}
        return RandomBet.NONE;
    }

    /// <summary>
    /// A seat with its own UISetup is cleared directly. Otherwise the names "50" and "100" to "900"
    /// pick entries 0 to 9 of GameController.notResBtns, and any other name falls back to entry 0.
    /// </summary>
    private void revertUISelectionSystem(string seatNo)
    {
        if (GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup uiSetup = GameObject.Find(seatNo).GetComponent<UISetup>();
            uiSetup.clear();
        }
        else{
            int val = 0;
            if (seatNo == "50")
            {
                val = 0;
            }
            else if (seatNo == "100")
            {
                val = 1;
            }
            else if (seatNo == "200")
            {
                val = 2;
            }
            else if (seatNo == "300")
            {
                val = 3;
            }
            else if (seatNo == "400")
            {
                val = 4;
            }
            else if (seatNo == "500")
            {
                val = 5;
            }
            else if (seatNo == "600")
            {
                val = 6;
            }
            else if (seatNo == "700")
            {
                val = 7;
            }
            else if (seatNo == "800")
            {
                val = 8;
            }
            else if (seatNo == "900")
            {
                val = 9;
            }
            UISetup uiSetup = GameController.Instance.notResBtns[val].GetComponent<UISetup>();
            uiSetup.clear();
        }
    }

    /// <summary>
    /// Finds the seat's display by game type and shows the new stake on it. For Game52C, the seat
    /// name must belong to an active object with a Button52C. TC1 and DOUBLE_CHANCE look up
    /// three-character seats under the RightPanel tab given by the first digit.
    /// </summary>
    private void OnUndo (string seatNo, int chip)
    {
		switch (UIManager.Instance.gameType)
		{
		case UIManager.GameType.TC1 :
			int len = seatNo.Length;
			if (len == 3)
			{
				string floorSeat = Convert.ToString (Math.Floor(Convert.ToInt32(seatNo) / 100.0) * 100);
				int tabNo = Convert.ToInt32 (seatNo.Substring (0, 1));
				tripleNumberPanelSwitch v = GameObject.Find ("RightPanel").GetComponent <tripleNumberPanelSwitch> ();
				GameObject tab = v.GetTabById (tabNo);
				UISetup uiSetup = tab.transform.Find ("InnerFrame/"+seatNo).GetComponent<UISetup> ();

				uiSetup.OnUndo(chip);
				return;
			}
			if (GameObject.Find (seatNo).GetComponent <UISetup> ()) {
				UISetup uiSetup = GameObject.Find (seatNo).GetComponent <UISetup> ();
				uiSetup.OnUndo(chip);
			} 
			break;
		case UIManager.GameType.GameS2W :
			if(GameObject.Find ("BetContainer/"+seatNo).GetComponent <UISetup> ())
			{
				UISetup uiSetup = GameObject.Find ("BetContainer/"+seatNo).GetComponent <UISetup> ();
				uiSetup.OnUndo ( chip);
			}
			break;
		case UIManager.GameType.DOUBLE_CHANCE:
			int len2 = seatNo.Length;
			if (len2 == 3)
			{
				string floorSeat = Convert.ToString (Math.Floor(Convert.ToInt32(seatNo) / 100.0) * 100);
				int tabNo = Convert.ToInt32 (seatNo.Substring (0, 1));
				tripleNumberPanelSwitch v = GameObject.Find ("RightPanel").GetComponent <tripleNumberPanelSwitch> ();
				GameObject tab = v.GetTabById (tabNo);
				UISetup uiSetup = tab.transform.Find ("InnerFrame/"+seatNo).GetComponent<UISetup> ();

				uiSetup.OnUndo(chip);
				return;
			}
			if (GameObject.Find (seatNo).GetComponent <UISetup> ()) {
				UISetup uiSetup = GameObject.Find (seatNo).GetComponent <UISetup> ();
				uiSetup.OnUndo(chip);
			} 
			break;
		case UIManager.GameType.GameJJ1:
			if (GameObject.Find (seatNo).GetComponent<ButtonJJ>())
			{
				ButtonJJ buttonJJ = GameObject.Find (seatNo).GetComponent <ButtonJJ> ();
				buttonJJ.OnUndo (chip);
            }
			else if (GameObject.Find (seatNo).GetComponent<GroupButtonJJ>()) {
				GroupButtonJJ groupButtonJJ = GameObject.Find (seatNo).GetComponent <GroupButtonJJ> ();
				groupButtonJJ.OnUndo (chip);
            }
			break;
        case UIManager.GameType.Game16C:
            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ buttonJJ = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                buttonJJ.OnUndo(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ groupButtonJJ = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                groupButtonJJ.OnUndo(chip);
            }
            break;
        case UIManager.GameType.Game52C:
            Button52C button = GameObject.Find(seatNo).GetComponent<Button52C>();
            button.OnUndo(chip);
            break;
		case UIManager.GameType.RT1:
			if (GameObject.Find (seatNo).GetComponent<BetButton>()) {
				BetButton betButton = GameObject.Find (seatNo).GetComponent <BetButton> ();
                Debug.Log(betButton.name + " undoButton");
				betButton.OnUndo (chip);
            } else if (GameObject.Find (seatNo).GetComponent<ButtonConnecter>()) {
				ButtonConnecter buttonConnecter = GameObject.Find (seatNo).GetComponent <ButtonConnecter> ();
				Debug.Log (buttonConnecter.seat + " undoButton group " + chip);
				buttonConnecter.OnUndo (chip);
			}
			break;
		}
    }
    
	/// <summary>
	/// Hides the win label and the win sprite, then draws the stake on the Button52C named seatNo;
	/// if no active object has that name, the lookup throws.
	/// </summary>
	public void UpdateChipsOnSeat (string seatNo, int chip)
    {        
		EnableWinLabel (false);
        SwitchSpritePlayWin (false);
        EnableWinLabel (false);
        Button52C button = GameObject.Find(seatNo).GetComponent<Button52C>();
        button.valueUpdates(chip, false);
    }
	private void HandleHistory (ISFSObject dt)
    {
	}
	
	/// <summary>
	/// Applies one server bet entry: balance, in-play label and the seat's stake come from the
	/// payload. Three-character seats such as "012" are drawn under a RightPanel tab chosen by
	/// their first digit; other seats are drawn only if they carry a UISetup.
	/// </summary>
	public void UIUpdate (ISFSObject dt)
    {
		int chips = dt.GetInt("bet");
		int section = dt.GetInt ("section");
		string seat = dt.GetText("seatno");
		GameController.Instance.balance = dt.GetInt("balance");
		UpdateBalance (GameController.Instance.balance);
		UpdateInPlayChips(dt.GetInt("inplay"));
		seatBetDict [seat] = chips;
		int len = seat.Length;
		if (len == 3)
        {
			string floorSeat = Convert.ToString (Math.Floor(Convert.ToInt32(seat) / 100.0) * 100);
			int tabNo = Convert.ToInt32 (seat.Substring (0, 1));
			tripleNumberPanelSwitch v = GameObject.Find ("RightPanel").GetComponent <tripleNumberPanelSwitch> ();
			GameObject tab = v.GetTabById (tabNo);
			UISetup uiSetup = tab.transform.Find ("InnerFrame/"+seat).GetComponent <UISetup> ();
			uiSetup.valueUpdates (chips, false);
			return;
		}
		if (GameObject.Find (seat).GetComponent <UISetup> ())
        {
			UISetup uiSetup = GameObject.Find (seat).GetComponent <UISetup> ();
			uiSetup.valueUpdates (chips, false);
		}
    }

	/// <summary>
	/// Clears the result, then spins the outer wheel to the value index and the mid wheel to the
	/// suit: for "212", outer is 12 and mid is 2. The centre wheel plays "2xAnim" when
	/// GameController reports a player bonus, otherwise "idle". The whole code is passed on as the
	/// outer argument of Highlight.
	/// </summary>
	public void StartWheelRotation (string luckyNo, int totalWon, int single, int doubleW, int triple)
    {
		CancelTweens ();
		Debug.Log(luckyNo + " : lucky number");
		AudioManager.Instance.wheelSpinSound.Play ();
		UpdateResult (string.Empty);
		string lucky = luckyNo.Substring(1, 1);
		int outer = int.Parse (lucky);
		if (luckyNo.Length == 3) {
			lucky = luckyNo.Substring (1, 2);
			outer = int.Parse (lucky);
		}

		lucky = luckyNo.Substring(0, 1);
		int mid = int.Parse (lucky);
		spinScriptCS0.temp = outer;
		spinScriptCS1.temp = mid;
		spinScriptCS0.startRotation (outer.ToString (),1);
		spinScriptCS1.startRotation (mid.ToString (),2);
		if (GameController.Instance.playerBonus) {
			wheel.GetComponent<Wheel52C> ().StartCenterWheelRotation ("2xAnim");
		} else {
			wheel.GetComponent<Wheel52C>().StartCenterWheelRotation ("idle");
		}
		StartCoroutine (Highlight (luckyNo, String.Empty, String.Empty, totalWon, single, doubleW, triple));
    }
    
	/// <summary>
	/// Times the reveal from the spin start. At 5 s the highlight shows, the centre wheel stops and
	/// the result text is scheduled for 8 s; at 6 s the power mode scales. At 8 s the result, the
	/// highlight animation and the winning button play. A win then opens the dialog at 12 s, which
	/// closes at 19 s. History is redrawn last.
	/// </summary>
	private IEnumerator Highlight (string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
		yield return new WaitForSeconds (5f);
		highlight.SetActive (true);
		ShowResultTxt (outer + mid, totalWon);
		wheel.GetComponent<Wheel52C> ().StopCenterWheelRotation ("idle");
		yield return new WaitForSeconds (1f);
        ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
        if (totalWon > 0)
        {
            SwitchSpritePlayWin (true);
        }
        yield return new WaitForSeconds (2f);
        Result.gameObject.SetActive(true);
        highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();
        HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
        // Totals of 900 or more also throw coins.
        if (totalWon >= 900)
        {
            wheel.GetComponent<Wheel52C>().ThrowCoins();
        }
        if (totalWon > 0)
        {
            EnableScoreAnim();
        }
        EnableWinLabel (true);
		ShowPowerModeAfterSpin (powerSpinMode, powerSpinValue);
		ShowSpinHistory ();
	}

    /// <summary>
    /// Shows the result three seconds later through resJJ.
    /// </summary>
    private void ShowResultTxt (string number, int totalWin)
    {
        StartCoroutine(resJJ(number));
    }
    
    private IEnumerator resJJ(string number)
    {
        yield return new WaitForSeconds(3f);
        UpdateResult(number);
    }

    /// <summary>
    /// Blanks ten history slots, so gamePlayHis needs at least ten entries when it is not empty; a
    /// bonus of 1 hides each badge.
    /// </summary>
    public void ClearHistory ()
    {
		for (int i = 0; i < 10; i++) {
			UpdateGamePlayHistory (i, String.Empty, 1);
		}
		spinHistoryDict.Clear();
	}

    /// <summary>
    /// Mutes audio and sets STOP_COUNTDOWN, which the bet-placing methods and the countdown loop's
    /// condition both test.
    /// </summary>
    public void StopGame ()
    {
		AudioManager.Instance.Mute (true);
		gameState = GameState.STOP_COUNTDOWN;
    }

	public void GameHistoryItemClicked(string historyItem)
    {
		infoPanel.GetComponent<InfoPanel> ().GHClicked (historyItem);
	}

    /// <summary>
    /// Restores curChip from the first chip; the chip highlight and the chip selection are not
    /// moved.
    /// </summary>
    public void Reset ()
    {
        if(selectedChip != null)
        {
			curChip = selectedChip [0].GetComponent<HoverButton> ().chips;
		}
    }
}
