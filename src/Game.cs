/*
 * Runs the client side of a three-digit number betting table: it builds the single (0-9), double
 * (00-99) and triple (000-999, in ten tabs) seat grids and keeps each seat's stake in seatBetDict,
 * while changing GameController.Instance.balance and inPlay locally as the player bets. Server
 * responses then overwrite those values. A countdown coroutine lowers gameTime once a second and
 * moves gameState from COUNTDOWN to STOP_BETTING at 5 and to STOP_COUNTDOWN at 0. The bet methods
 * act only during COUNTDOWN. When betting stops, all stakes go out in one "bet" extension request.
 * The lucky-number response then waits for the timer to reach zero, spins three wheels and
 * highlights the winning seats. Init must run first, because it builds the grids, wires the
 * buttons and finds the wheel scripts.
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
/// Most public fields are scene references. The round state lives in seatBetDict, previousBet,
/// inPlay and gameState, plus GameController.Instance.balance, which most bet and response methods
/// both read and write.
/// </summary>
public class Game : MonoBehaviour, GameCentre
{
	/// <summary>
	/// Static, so it outlives any one Game instance. DisableInputFields calls DisableInputField on
	/// every entry, and ClrAction calls clear on every entry and reads its seat.
	/// </summary>
	public static List<UISetup> betButtons = new List<UISetup>();
	/// <summary>
	/// Decides which actions are allowed. SendBetRequest, SendDoubleRequest, SendRebetRequest and
	/// the other bet senders do nothing unless it equals COUNTDOWN, and StartCountdown keeps
	/// looping only while it is COUNTDOWN or STOP_BETTING.
	/// </summary>
	private GameState gameState;
	/// <summary>
	/// Seconds left in the round. UpdateGameTimer lowers it under lock_ and clamps it at 0, and
	/// WaitForGameOver polls it each frame until it reaches 0.
	/// </summary>
	private int gameTime;
	[HideInInspector]
	public int curChip { get; set;}
	
	/// <summary>
	/// redImg and greenImg alternate across the grids, and the Init*Container methods set
	/// UISetup.redBtn on the red ones. wonImg marks a winning seat that had no winning stake;
	/// myNumberWonImg marks one that did.
	/// </summary>
	public Sprite redImg;
	public Sprite greenImg;
	public Sprite redSelectedImg;
	public Sprite greenSelectedImg;
	public Sprite wonImg;
	public Sprite myNumberWonImg;

	/// <summary>
	/// Prefabs for the three grids. Each must carry UISetup and Image on the root and a Text with
	/// an Outline on child 0, because the Init*Container methods read all four.
	/// </summary>
	public GameObject singleBetSlotPrefab;
	public GameObject doubleBetSlotPrefab;
	public GameObject tripleBetSlotPrefab;
	/// <summary>
	/// Instantiated by InitSlotInfo. The R variants back betSlotInfoRUI, totalPlayInfoRUI and the
	/// triple win popup, which HighlightWonTripleSeat places to the left of the seat rather than to
	/// the right.
	/// </summary>
	public GameObject betSlotInfoPrefab;
	public GameObject totalPlayInfoPrefab;
	public GameObject betSlotInfoRPrefab;
	public GameObject totalPlayInfoRPrefab;

	public GameObject rowSelectRightPrefab;
	public GameObject rowSelectLeftPrefab;
	public GameObject colSelectUpPrefab;

	/// <summary>
	/// Carries the tripleNumberPanelSwitch that UpdateKeyMapping, Clear and UpdateResetResponse
	/// drive. OnUndo, UpdateChipsOnSeat and UIUpdate fetch the switch through
	/// GameObject.Find("RightPanel") instead.
	/// </summary>
	public GameObject rightPanel;
	public GameObject betSlotInfoLayer;
	public GameObject singleBetContainer;
	public GameObject doubleBetContainer;
	public GameObject tripleBetContainer;

	/// <summary>
	/// RandBet indexes randSpritesEnabled by chip count: 5→0, 10→1, 15→2, 20→3, 25→4, 50→5, 75→6,
	/// 100→7. The OnClear*Random methods index randSpritesDisabled by button position, so both
	/// arrays need at least eight entries.
	/// </summary>
	public Sprite[] randSpritesDisabled;
	public Sprite[] randSpritesEnabled;
	public Button clearBtn;
	public Sprite clearBtnEnabled;
	public Button rebetBtn;
	public Sprite rebetBtnEnabled;
	public Button infoBtn;
	public Sprite infoBtnEnabled;
	public Button doubleUpBtn;
	public Sprite doubleUpBtnEnabled;

	/// <summary>
	/// Random-bet buttons for section 2 (left) and section 3 (right). initRandomBetUI reads
	/// sec2RandBetChips or sec3RandBetChips at each button's index, so neither array may have more
	/// than seven buttons.
	/// </summary>
	public Button[] secLeftRandom;
	public Button[] secRightRandom;
	public GameObject insuffBalanceBox;
	public GameObject insuffBalanceBoxR;
	public GameObject wheel;
	public Text winTxt;
	public GameObject highlight;
	/// <summary>
	/// Taken from infoBtn in Init; EnableInfoAnimation needs Init to have run.
	/// </summary>
	private Animator infoAnimator;
	public Text txtInPlay;
	public Text txtTimer;
	public Text txtMsg;
	public Text txtRoomID;
	
	/// <summary>
	/// Overlays toggled by EnableBlocker. ButtonBlocker must be assigned; ButtonBlocker2 is
	/// null-checked there but not in HighlightWonNumber.
	/// </summary>
	public Image ButtonBlocker;
	public Image ButtonBlocker2;
	public Text Result;
	/// <summary>
	/// Needs at least 18 entries. ShowSpinHistory writes the full number of history entry k to slot
	/// k, its last two digits to k+6 and its last digit to k+12, for k from 0 to 5.
	/// </summary>
	public Text[] gamePlayHis;
	public Text HandIDTxt;
	public Text playchiptxt;
	public Text wonchiptxt;
	/// <summary>
	/// Chip buttons with HoverButton. Entry 0 is the default chip: Init and Reset take curChip from
	/// it, and Init scales it to 1.2 to mark it as selected.
	/// </summary>
	public GameObject[] selectedChip;

	/// <summary>
	/// Init fills the three wheel pairs from the wheel children named outerWheel, midWheel and
	/// innerWheel. They turn to the first, second and third digit of the lucky number.
	/// </summary>
	[HideInInspector]
	public GameObject spinWheelCtrl;
	[HideInInspector]
	public SpinWheelnew spinScriptCS;
	[HideInInspector]
	public GameObject spinWheelCtrl2;
	[HideInInspector]
	public SpinWheelnew spinScriptCS2;
	[HideInInspector]
	public GameObject spinWheelCtrl3;
	[HideInInspector]
	public SpinWheelnew spinScriptCS3;

	public Animator blinkAnimator;
	public Animator frameSparkle, highSparkle;

	public GameObject infoPanel;
	public WinDialogTC winDialogTC;
	public Image leftTxt;
	public Text currentDate;
	public Text currentTime;
	public Text gameVersion;

	/// <summary>
	/// Kept so UpdateResetResponse can stop a running countdown before starting a new one;
	/// otherwise two loops would each take a second off gameTime per tick.
	/// </summary>
	private IEnumerator countdownTimerCo;
	/// <summary>
	/// UpdateLuckyResponse stops the previous WaitForGameOver before storing a new one, so only the
	/// latest result ever spins the wheels.
	/// </summary>
	private IEnumerator waitForGame;

	/// <summary>
	/// Held in UpdateGameTimer around the decrement and clamp of gameTime.
	/// </summary>
	private readonly object lock_ = new object();

	/// <summary>
	/// Keys are positions in the server's history list (0, 1, 2, …). Entry 0 sets the wheels'
	/// resting position in UpdateInitResponse, and only keys below 6 are shown.
	/// </summary>
	private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
	/// <summary>
	/// Seat name → total chips staked on it this round. The key's length (1, 2 or 3 characters)
	/// picks the single, double or triple limit in the validators, and the triple lookup path in
	/// the UI helpers.
	/// </summary>
	public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
	/// <summary>
	/// A copy of seatBetDict taken in UpdateResetResponse at the start of each new round, and
	/// replayed by SendRebetRequest.
	/// </summary>
	public Dictionary<string, int> previousBet = new Dictionary<string, int>();

	/// <summary>
	/// These are seat counts, not chip values: GenRandomBet picks that many distinct random seats
	/// and charges curChip on each. For example, the button bound to 25 with curChip 10 places 10
	/// on 25 seats.
	/// </summary>
	int[] sec2RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 75 };
	int[] sec3RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 100 };
	/// <summary>
	/// Popups created once by InitSlotInfo. The three win popups are shown by HighlightWonNumber
	/// and hidden by UpdateResetResponse, and OnDestroy destroys all seven.
	/// </summary>
	public GameObject betSlotInfoUI { get; private set; }
	public GameObject totalPlayInfoUI { get; private set; }
	
	public GameObject betSlotInfoRUI { get; private set; }
	public GameObject totalPlayInfoRUI { get; private set; }

	public GameObject winSingleBetSlotInfoUI { get; private set; }
	public GameObject winDoubleBetSlotInfoUI { get; private set; }
	public GameObject winTripleBetSlotInfoRUI { get; private set; }
	/// <summary>
	/// Returns null when Result is unassigned, because the if relies on Unity's overloaded bool
	/// test on Object.
	/// </summary>
	public Transform GetResult()
	{
		Transform resultTransform = null;
		if(Result)
		{
			resultTransform = Result.transform;
		}
		return resultTransform;
	}
	/// <summary>
	/// Set from the lucky response by HighlightWonNumber. totalBetWinChips also picks the win sound
	/// and the ThrowCoins effect in Highlight.
	/// </summary>
	public int singleBetWinChips { get; set; }
	public int doubleBetWinChips { get; set; }
	public int tripleBetWinChips { get; set; }
	public int totalBetWinChips { get; set; }
	/// <summary>
	/// Chips staked this round, tracked locally. Every local bet moves the same amount from
	/// GameController.Instance.balance into inPlay, and every local undo or clear moves it back.
	/// </summary>
	public int inPlay { get; set; }
	public int gameTimeR { get{ return gameTime; } set{ gameTime = value; } }
	/// <summary>
	/// True only while gameState is COUNTDOWN.
	/// </summary>
	public bool bettingOpen { get { return gameState == GameState.COUNTDOWN; } }
	/// <summary>
	/// When powerSpinMode is false, HighlightWonNumber forces powerSpinValue to 1 before
	/// ShowWinDialog passes it to the win dialog.
	/// </summary>
	public bool powerSpinMode { get; set;}
	public int powerSpinValue { get; set;}
	/// <summary>
	/// Hides the version label; UpdateGameVersion still writes its text, so showing the label later
	/// displays the current version.
	/// </summary>
	private void Start()
	{
		gameVersion.gameObject.SetActive(false);

		EnableWinLabel(false);

		UpdateGameVersion();
	}

	void UpdateGameVersion()
	{
		gameVersion.text ="V "+ Application.version;
	}

	/// <summary>
	/// Keyboard handling runs only when UIManager's inputType is KEYBOARD. Bet input fields are
	/// closed whenever the selected object is not an InputField, or nothing is selected. Keys are
	/// mapped only in COUNTDOWN with a selection present, which UpdateKeyMapping needs because it
	/// dereferences the selected object. The clock is redrawn every frame in 12-hour form.
	/// </summary>
	private void Update()
	{
		if(UIManager.Instance.inputType == InputType.KEYBOARD)
		{
			if(EventSystem.current.currentSelectedGameObject != null)
			{
				if(!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
				{
					DisableInputFields();
				}

				if(gameState == GameState.COUNTDOWN)
				{
					UpdateKeyMapping();
				}
			}
			else
			{
				DisableInputFields();
			}
		}	

		currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
		currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");

	}

	/// <summary>
	/// Uses GetKeyUp, so each release fires once, and the else-if chain handles at most one key per
	/// frame. Tab moves by the section of the focused seat, read from the UISetup on the selected
	/// object's parent: single → current triple tab, triple → "00", double → "0".
	/// </summary>
	void UpdateKeyMapping()
	{
		if(Input.GetKeyUp(KeyCode.Tab))
		{
			if(EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<UISetup>())
			{
				UISetup setup = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<UISetup>();

				switch(setup.seat.Length)
				{
					case 1:
						rightPanel.GetComponent<tripleNumberPanelSwitch> ().panSwitcher (GameController.Instance.tripleBetTabIndex);
						// The tab index times 100, formatted "000", names the tab's first seat:
						// tab 0 → "000", tab 4 → "400".
						GameObject.Find ((GameController.Instance.tripleBetTabIndex*100).ToString ("000")).GetComponent<UISetup> ().numberSelection ();
						break;
					case 2:
						GameObject.Find("0").GetComponent<UISetup>().numberSelection();
						break;
					case 3:
						GameObject.Find("00").GetComponent<UISetup>().numberSelection();
						break;
				}
			}
		}	
		else if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			// The arrow keys follow Unity's Selectable navigation and select the neighbour only
			// when it carries a UISetup, so focus stops at the grid edges.
			Selectable left = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
			if(left != null && left.GetComponent<UISetup>())
			{
				left.GetComponent<UISetup>().numberSelection();
			}
		}
		else if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			Selectable right = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
			if(right != null && right.GetComponent<UISetup>())
			{
				right.GetComponent<UISetup>().numberSelection();
			}
		}
		else if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			Selectable up = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
			if(up != null && up.GetComponent<UISetup>())
			{
				up.GetComponent<UISetup>().numberSelection();
			}
		}
		else if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			Selectable down = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
			if(down != null && down.GetComponent<UISetup>())
			{
				down.GetComponent<UISetup>().numberSelection();
			}
		}
		else if(Input.GetKeyUp(KeyCode.C))
		{
			ClearBtnPressed();
		}
		else if(Input.GetKeyUp(KeyCode.D))
		{
			DoubleBtnPressed();
		}
		else if(Input.GetKeyUp(KeyCode.R))
		{
			RepeatBtnPressed();
		}
		else if(Input.GetKeyUp(KeyCode.I))
		{
			InfoBtnPressed();
		}
		else if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape closes the info panel if it is open; only a second press, with the panel
			// closed, quits through the header.
			if(infoPanel.activeSelf)
			{
				infoPanel.SetActive(false);
			}
			else
			{
				Quit();
			}
		}
	}

	void Quit()
	{
		UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
	}
	public void DisableInputFields()
	{
		foreach(UISetup o in betButtons)
        {
			o.DisableInputField();
        }
    }

	/// <summary>
	/// Resets both stake dictionaries, rebuilds all three grids and wires the buttons. AddListener
	/// appends rather than replaces, so each further call adds another handler to every button. The
	/// wheel scripts are found here, so UpdateInitResponse and StartWheelRotation need Init first.
	/// </summary>
	public void Init(string gID)
	{
		seatBetDict = new Dictionary<string, int>();
		previousBet = new Dictionary<string, int>();
		
		InitSingleBetContainer();
		InitDoubleBetContainer();
		InitTripleBetContainer();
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

		// Clear, Repeat and Double start disabled. EnablePlayButton turns them on later, and
		// UpdateResetResponse enables Repeat only when the previous round had stakes.
		clearBtn.interactable = false;
		rebetBtn.interactable = false;
		doubleUpBtn.interactable = false;
		highlight.SetActive(false);
		infoAnimator = infoBtn.GetComponent<Animator>();
		InitSlotInfo();

		initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);
		initRandomBetUI(secRightRandom, sec3RandBetChips, 3);

		// Selects the first chip as the default, matching Reset, which also reads selectedChip[0].
		curChip = selectedChip[0].GetComponent<HoverButton>().chips;
		selectedChip[0].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		selectedChip[0].GetComponent<HoverButton>().selected = true;
		selectedChip[0].GetComponent<HoverButton>().SelectChip(curChip);
		frameSparkle.Play("IdleFrameSparkle");
		highSparkle.Play("HighSparkleIdle");
		// Child names must exist under wheel, or Find returns null and .gameObject throws.
		spinWheelCtrl = wheel.transform.Find("outerWheel").gameObject;
		spinScriptCS = spinWheelCtrl.GetComponent<SpinWheelnew>();
		spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
		spinScriptCS2 = spinWheelCtrl2.GetComponent<SpinWheelnew>();
		spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
		spinScriptCS3 = spinWheelCtrl3.GetComponent<SpinWheelnew>();
		ResetHighlight();
		winDialogTC.EnableDialog(false);
		DisableInputFields();
	}

	public void ResetHighlight()
	{
		highlight.GetComponent<Highlight>().Reset();
	}

	/// <summary>
	/// Builds seven hidden popups under betSlotInfoLayer. Scale is set back to 1 after SetParent,
	/// because SetParent keeps world transforms by default and would otherwise leave the layer's
	/// inverse scale on each popup.
	/// </summary>
	public void InitSlotInfo()
	{
		betSlotInfoUI = Instantiate(betSlotInfoPrefab);
        betSlotInfoUI.SetActive(false);
        betSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
        winSingleBetSlotInfoUI.SetActive(false);
        winSingleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

		winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
        winDoubleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);


		winTripleBetSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
        winTripleBetSlotInfoRUI.SetActive(false);
        winTripleBetSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
        winTripleBetSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);
		totalPlayInfoUI.SetActive(false);
        totalPlayInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
        betSlotInfoRUI.SetActive(false);
        betSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
        betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);
		totalPlayInfoRUI.SetActive(false);
        totalPlayInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
        totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// randomChip and randButton are copied into locals inside the loop, so each lambda captures
	/// its own button's values. A lambda capturing index would see only the final loop value.
	/// </summary>
	private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
	{
		for(int index=0 ; index<randButtons.Length ; index++)
		{
			int randomChip = secRandBetChips[index];
			Button randButton = randButtons[index];
			randButtons[index].onClick.AddListener(() =>
			{
				RandBet(section, randomChip, randButton);
			});
		}
	}

	/// <summary>
	/// A FULL or PARTIAL result resets that section's buttons to their disabled sprites, then
	/// lights the pressed one. PARTIAL and NONE both show NOT_ENOUGH_POINTS. On NONE this status
	/// text replaces the one OnError may already have set, although OnError's alert dialog stays
	/// open.
	/// </summary>
	public void RandBet(int section, int randomChip, Button button)
	{
		AudioManager.Instance.PlayMusic(Music.BUTTON);
		RandomBet isRandomBetAddedValid = GenRandomBet(section, randomChip, OnError);

		bool toDisplayRandBtn = false;
		bool toShowKeepFixedMsg = false;

		switch(isRandomBetAddedValid)
		{
			case RandomBet.FULL:
			{
				toDisplayRandBtn = true;
				break;
			}
			case RandomBet.PARTIAL:
			{
				toDisplayRandBtn = true;
				toShowKeepFixedMsg = true;
				break;
			}
			case RandomBet.NONE:
			{
				toDisplayRandBtn = false;
				break;
			}
		}

		if (toDisplayRandBtn)
		{
			if(section == 2)
		    	OnClearLeftRandom();
			else
		    	OnClearRightRandom();

			// The 75-seat button (left) lights sprite 6 and the 100-seat button (right) lights
			// sprite 7. A count with no case leaves the sprite as it was.
			switch(randomChip){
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

		if (!toDisplayRandBtn || toShowKeepFixedMsg){
			Debug.Log("show warning");
			UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
		}
	}

	/// <summary>
	/// MaxLimitReachedException shows the limit message. Any other exception, including argument or
	/// lookup errors from the bet code, shows the not-enough-points text and dialog.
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
	/// Button i gets disabled sprite i, so the order of secLeftRandom must match
	/// randSpritesDisabled.
	/// </summary>
	public void OnClearLeftRandom()
	{
		int index = 0;
		foreach(var secRandom in secLeftRandom)
		{
			secRandom.GetComponent<Image>().sprite = randSpritesDisabled[index];
			index++;
		}
	}

	/// <summary>
	/// Like OnClearLeftRandom, except the seventh button (index 6, bound to 100 seats) takes sprite
	/// 7, the same index RandBet lights for 100.
	/// </summary>
	public void OnClearRightRandom()
	{
		int index = 0;
		foreach(var secRandom in secRightRandom)
		{
			secRandom.GetComponent<Image>().sprite = randSpritesDisabled[index];
			if(index == 6)
			{
				secRandom.GetComponent<Image>().sprite = randSpritesDisabled[7];
			}
			index++;		
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so old children still exist while the new slots
	/// are added. Slots are named "0" to "9" for GameObject.Find. Even digits are red, odd digits
	/// green.
	/// </summary>
	public void InitSingleBetContainer()
	{
		foreach(Transform child in singleBetContainer.transform)
		{
			Destroy(child.gameObject);
		}
		for(int index=0 ; index<10 ; index++)
		{
			GameObject instance = Instantiate(singleBetSlotPrefab);
			GridLayoutGroup group = singleBetContainer.GetComponent<GridLayoutGroup>();
			instance.transform.SetParent(singleBetContainer.transform);
			instance.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			if(index%2 == 0)
			{
				instance.GetComponent<UISetup>().redBtn = true;
				instance.GetComponent<Image>().sprite = redImg;
			}
			else
			{
				instance.GetComponent<Image>().sprite = greenImg;
			}
			instance.GetComponent<UISetup>().DisableInputField();
			instance.transform.GetChild(0).GetComponent<Text>().text = index+"";
			instance.transform.GetChild(0).GetComponent<Outline>().enabled = false;
			instance.name = index.ToString();
		}
	}

	/// <summary>
	/// color flips at every multiple of 10, so row parity alternates and the grid forms a
	/// checkerboard. At index 0 color becomes "red" and row 0 is odd-red (1, 3, 5 …); at 10 it
	/// empties and row 1 is even-red (10, 12 …). Names are two-digit: 7 → "07".
	/// </summary>
	public void InitDoubleBetContainer()
	{
		foreach(Transform child in doubleBetContainer.transform)
		{
			Destroy(child.gameObject);
		}

		string color = string.Empty;
		for(int index=0 ; index<100 ; index++)
		{
			if(index%10 == 0)
			{
				if(color == string.Empty)
					color = "red";
				else
					color = string.Empty;
			}

			GameObject instance = Instantiate(doubleBetSlotPrefab);
			instance.transform.SetParent(doubleBetContainer.transform);
			instance.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			if(color == string.Empty)
			{
				if(index%2 == 0)
				{
					instance.GetComponent<UISetup>().redBtn = true;
					instance.GetComponent<Image>().sprite = redImg;
				}
				else
				{
					instance.GetComponent<Image>().sprite = greenImg;
				}
			}
			else
			{
				if(index%2==0)
				{
					instance.GetComponent<Image>().sprite = greenImg;
				}
				else
				{
					instance.GetComponent<UISetup>().redBtn = true;
					instance.GetComponent<Image>().sprite = redImg;
				}
			}

			instance.GetComponent<UISetup>().DisableInputField();
			instance.transform.GetChild(0).GetComponent<Text>().text = index+"";
			instance.transform.GetChild(0).GetComponent<Outline>().enabled = false;
			instance.name = string.Format("{0:D2}", index);
		}
	}

	/// <summary>
	/// Each of the ten tabs ("000Pan", "100Pan" … "900Pan") gets 100 slots with the same
	/// checkerboard, restarted per tab. Slots are named i*100+index in three digits (tab 4, index 7
	/// → "407"), but their label shows only index, 0 to 99.
	/// </summary>
	public void InitTripleBetContainer()
	{
		for(int i=0 ; i<10 ; i++)
		{
			string tabName = i == 0 ? "000" : (i*100).ToString();
			GameObject panelTabInnerFrame = tripleBetContainer.transform.Find(tabName+"Pan/InnerFrame").gameObject;
			string color = string.Empty;
			foreach (Transform child in panelTabInnerFrame.transform)
			{
				Destroy(child.gameObject);
			}

			for(int index=0 ; index<100 ; index++)
			{

				if(index%10 == 0)
				{
					if(color == string.Empty)
						color = "red";
					else
						color = string.Empty;
				}

				GameObject instance = Instantiate(tripleBetSlotPrefab);
				instance.transform.SetParent(panelTabInnerFrame.transform);
				instance.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

				if(color == string.Empty)
				{
					if(index%2 == 0)
					{
						instance.GetComponent<UISetup>().redBtn = true;
						instance.GetComponent<Image>().sprite = redImg;
					}
					else
					{
						instance.GetComponent<Image>().sprite = greenImg;
					}
				}
				else
				{
					if(index%2==0)
					{
						instance.GetComponent<Image>().sprite = greenImg;
					}
					else
					{
						instance.GetComponent<UISetup>().redBtn = true;
						instance.GetComponent<Image>().sprite = redImg;
					}
				}
				instance.GetComponent<UISetup>().DisableInputField();
				instance.transform.GetChild(0).GetComponent<Text>().text = index+"";
				instance.transform.GetChild(0).GetComponent<Outline>().enabled = false;
				instance.name = string.Format("{0:D3}", i*100+index);
			}
		}
	}

	/// <summary>
	/// Three-character seats are found by path inside the tab for their first digit, not by a
	/// scene-wide GameObject.Find, which returns only active objects. Shorter seat names fall back
	/// to GameObject.Find and may return null.
	/// </summary>
	public GameObject GetSeatBySeatNo(string seatNo)
	{
		if(seatNo.Length == 3)
		{
			string tabNameNo = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(seatNo)/100f)*100);
			int tabIndex = System.Convert.ToInt32(seatNo.Substring(0, 1));
			tripleNumberPanelSwitch ins = tripleBetContainer.GetComponent<tripleNumberPanelSwitch>();
			GameObject panelTab = ins.GetTabById(tabIndex);
			GameObject seat = panelTab.transform.Find("InnerFrame/" + seatNo).gameObject;
			return seat;
		}
		else
		{
			return GameObject.Find(seatNo);
		}
       
	}

	/// <summary>
	/// The three-digit lucky number splits by characters: "472" → double "72", single "2", triple
	/// tab 4. When s or d is above 0, seatBetDict must hold that seat, or the indexer throws. The
	/// popup appears only if GameController.betPriceMap has a key for the seat length.
	/// </summary>
	public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
	{
		if(!powerSpinMode)
		{
			this.powerSpinValue = 1;
		}
		singleBetWinChips = 0;
		doubleBetWinChips = 0;
		tripleBetWinChips = 0;
		totalBetWinChips = 0;
		string[] strArr = new string[2];
		strArr[0] = number.Substring(1, 2);
		strArr[1] = number.Substring(2, 1);

		GameObject doubleWon = doubleBetContainer.transform.Find(strArr[0]).gameObject;
		GameObject singleWon = singleBetContainer.transform.Find(strArr[1]).gameObject;

		GameController gc = GameController.Instance;
		this.singleBetWinChips = s;
		this.doubleBetWinChips = d;
		this.tripleBetWinChips = t;
		this.totalBetWinChips = totalWin;
		
		// The single and double popups sit up and to the right of the seat; the triple popup uses
		// a mirrored x offset.
		Vector3 offset = new Vector3(0.5f, 0.7f, 0.0f);

		if(singleBetWinChips > 0)
		{
			string betSlot = singleWon.GetComponent<UISetup>().seat;
			int betAmt = seatBetDict[betSlot];
			singleWon.GetComponent<Image>().sprite = myNumberWonImg;
			if(gc.betPriceMap.ContainsKey(betSlot.Length))
			{
				winSingleBetSlotInfoUI.SetActive(true);
				winSingleBetSlotInfoUI.transform.position = singleWon.transform.position + offset;
				winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = betSlot;
				winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = betAmt.ToString();
				winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
			}
			UIManager.Instance.PlayWinPS(singleWon.transform, 1);
		}
		else
			singleWon.GetComponent<Image>().sprite = wonImg;

		if(doubleBetWinChips > 0)
		{
			string betSlot = doubleWon.GetComponent<UISetup>().seat;
			int betAmt = seatBetDict[betSlot];
			doubleWon.GetComponent<Image>().sprite = myNumberWonImg;
			if(gc.betPriceMap.ContainsKey(betSlot.Length))
			{
				winDoubleBetSlotInfoUI.SetActive(true);
				winDoubleBetSlotInfoUI.transform.position = doubleWon.transform.position + offset;
				winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = betSlot;
				winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = betAmt.ToString();
				winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
			}
			UIManager.Instance.PlayWinPS(doubleWon.transform, 2);
		}
		else
			doubleWon.GetComponent<Image>().sprite = wonImg;
			
		// Switch brings the winning tab forward. HighlightWonTripleSeat waits 0.5s before touching
		// the seat.
		string tabNameNo = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(number)/100f)*100);
		int tabIndex = System.Convert.ToInt32(number.Substring(0, 1));
		tripleNumberPanelSwitch ins = tripleBetContainer.GetComponent<tripleNumberPanelSwitch>();
		ins.Switch(tabIndex);
		GameObject panelTab = ins.GetTabById(tabIndex);
		StartCoroutine(HighlightWonTripleSeat(panelTab, number, (tripleBetWinChips > 0)));
		
		if(totalBetWinChips > 0)
		{
			UpdateStatusMsg(Constants.YOU_WIN);
			// The win sound plays below 900. At 900 or more, Highlight calls ThrowCoins instead,
			// after this method returns.
			if(totalBetWinChips < 900)
				AudioManager.Instance.PlayEffects(Effects.WIN);
			ShowWinDialog();
		}

		// The round's result is final here, so ButtonBlocker2 drops and the close and info buttons
		// return; DisableUI had turned them off.
		ButtonBlocker2.gameObject.SetActive(false);
		UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn (true);
		EnablePlayButton(ButtonType.INFO, true);
	}

	


	private IEnumerator HighlightWonTripleSeat(GameObject panelTab, string number, bool tripleBetWon)
	{
		yield return new WaitForSeconds(0.5f);

		GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;

		GameController gameController = GameController.Instance;
		if(tripleBetWon)
		{
			string betSlot = seatObj.GetComponent<UISetup>().seat;
			int betAmt = seatBetDict[betSlot];
			seatObj.GetComponent<Image>().sprite = myNumberWonImg;
			if(gameController.betPriceMap.ContainsKey(betSlot.Length))
			{
				winTripleBetSlotInfoRUI.SetActive(true);
				winTripleBetSlotInfoRUI.transform.position = seatObj.transform.position + new Vector3(-0.5f, 0.7f, 0.0f);
				winTripleBetSlotInfoRUI.transform.Find("NumberTxt").GetComponent<Text>().text = betSlot;
				winTripleBetSlotInfoRUI.transform.Find("PlayForTxt").GetComponent<Text>().text = betAmt.ToString();
				winTripleBetSlotInfoRUI.transform.Find("WinTxt").GetComponent<Text>().text = tripleBetWinChips.ToString();
			}
			UIManager.Instance.PlayWinPS(seatObj.transform, 3);
		}
		else
			seatObj.GetComponent<Image>().sprite = wonImg;
	}

	/// <summary>
	/// CloseWinDialog is scheduled by name with Invoke, so renaming it silently stops the dialog
	/// from closing after 4 seconds.
	/// </summary>
	public void ShowWinDialog()
	{
		winDialogTC.SetWinData(totalBetWinChips, powerSpinValue);
		Invoke("CloseWinDialog", 4f);
    }

	public void CloseWinDialog()
	{
		winDialogTC.EnableDialog(false);
	}

	public void UpdateResult(string data)
	{
		this.Result.text = data;
	}

	/// <summary>
	/// Only enabling swaps in the "enabled" sprite. Disabling just clears interactable and leaves
	/// whatever sprite is showing.
	/// </summary>
	public void EnablePlayButton(ButtonType bttonType, bool enable)
	{
		switch(bttonType)
		{
			case ButtonType.CLEAR:
			{
				if(enable)
					clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
				clearBtn.interactable = enable;
				break;
			}
			case ButtonType.DOUBLE:
			{
				if(enable)
					doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
				doubleUpBtn.interactable = enable;
				break;
			}
			case ButtonType.INFO:
			{
				if(enable)
					infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
				infoBtn.interactable = enable;
				break;
			}
			case ButtonType.REPEAT:
			{
				if(enable)
					rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
				rebetBtn.interactable = enable;
				break;
			}
		}
		
	}

	/// <summary>
	/// A zero-duration CrossFade switches state at once.
	/// </summary>
	public void EnableInfoAnimation(bool enable)
	{
		if(enable)
			infoAnimator.CrossFade("InfoBtnAnimation", 0f);
		else
			infoAnimator.CrossFade("InfoIdleAnimation", 0f);
	}

	public void EnableWinLabel(bool enable)
	{
		winTxt.gameObject.SetActive(enable);
	}
	
	public void UpdateGamePlayHistory(int index, string data)
	{
		gamePlayHis[index].text = data;
	}
	
	public void UpdatePlayForChips(string chips)
	{
		playchiptxt.text = chips;
	}
	
	public void UpdateWonChips(string chips)
	{
		wonchiptxt.text = chips;
	}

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
		infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
	}

	public void DoubleBtnPressed()
	{
		SendDoubleRequest(OnError);
	}
	public void CancelTweens()
	{
		wheel.GetComponent<Wheel>().CancelTweens();
	}
	public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
    }
	public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
	}
	public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }
	public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<Wheel>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
	}

	/// <summary>
	/// CancelInvoke before Invoke restarts the 3-second hide timer, so each new message stays up
	/// for the full time.
	/// </summary>
	public void UpdateStatusMsg(string msg)
	{
		txtMsg.text = msg;
		CancelInvoke("hideMsg");
		Invoke("hideMsg",3);
		this.Blink();
	}
	private void hideMsg()
	{
		txtMsg.text = string.Empty;
	}
	
	public void Blink()
	{
		blinkAnimator.gameObject.SetActive(true);
		blinkAnimator.Play("blinkanim");
	}

	/// <summary>
	/// Inserts "TC" at the middle: "12345" → middle 2, r1 "12", r2 length (4)-(1)=3 → "345" →
	/// "12TC345". A one-character id such as "7" becomes "7TC", and an empty id becomes "TC".
	/// </summary>
	public void UpdateRoomID(string roomid)
	{
		if(roomid.Length>=2)
		{
			int middle = roomid.Length/2;
			string r1 = roomid.Substring(0, middle);
			string r2 = roomid.Substring(middle, (roomid.Length -1) - (middle-1));
			roomid = r1 + "TC" + r2;
        }
		else
		{
			roomid += "TC";
		}
		txtRoomID.text = roomid;
	}

	/// <summary>
	/// Pads to two digits (7 → "07"). Colour bands: at most 5, then 6 to 15, then 16 to 90. Above
	/// 90 the colour is left unchanged.
	/// </summary>
	public void UpdateTimer(int sec)
	{
		txtTimer.text = sec.ToString("D2");
		if(sec<=15 && sec>5)
		{
			txtTimer.color = new Color32(255,157,6,255);
		}
		else if(sec<=5)
		{
			txtTimer.color = new Color32(255,0,0,255);
		}
		else if(sec <= 90)
		{
			txtTimer.color = new Color32(244,208,16,255);
		}
		
	}

	public void UpdateInPlayChips(int inp)
	{
		txtInPlay.text = System.Convert.ToString(inp);
	}

	/// <summary>
	/// Only STOP_BETTING and COUNTDOWN change anything. Each sets the status text, timer colour and
	/// blockers.
	/// </summary>
	public void UpdateMsg()
	{
		switch(gameState)
		{
			case GameState.STOP_BETTING:
				UpdateStatusMsg(Constants.NO_MORE_PLAY);
				txtTimer.color = Color.red;
				EnableBlocker(true);
				break;
			case GameState.COUNTDOWN:
				UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
				AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
				txtTimer.color = new Color32(244,208,16,255);
				EnableBlocker(false);
				break;
		}
	}

	/// <summary>
	/// Order differs on the two sides, but both overlays end up in the same state. ButtonBlocker2
	/// is optional and null-checked.
	/// </summary>
	public void EnableBlocker(bool enabled)
	{
		if(enabled)
		{
			ButtonBlocker.gameObject.SetActive(true);
			if(ButtonBlocker2)
			{
				ButtonBlocker2.gameObject.SetActive(true);			
			}
		}
		else
		{
			if(ButtonBlocker2)
			{
				ButtonBlocker2.gameObject.SetActive(false);
			}
			ButtonBlocker.gameObject.SetActive(false);
			
		}
	}


	/// <summary>
	/// The popups are parented under betSlotInfoLayer, not under this object, so they are destroyed
	/// explicitly.
	/// </summary>
	private void OnDestroy()
    {
        Destroy(this.betSlotInfoUI);
        Destroy(this.winSingleBetSlotInfoUI);
        Destroy(this.winDoubleBetSlotInfoUI);
        Destroy(this.winTripleBetSlotInfoRUI);
        Destroy(this.totalPlayInfoUI);
        Destroy(this.betSlotInfoRUI);
        Destroy(this.totalPlayInfoRUI);
    }

	public void UpdateAdjustPointResponse(int data)
	{
		// If balance alone covers the deduction it is taken directly; if only balance plus inPlay
		// covers it, bets are cleared first so the refunded stake can absorb it. Otherwise nothing
		// is deducted and no message appears.
		if(GameController.Instance.balance >= data)
		{
			GameController.Instance.balance -= data;
		}
		else if(GameController.Instance.balance < data && GameController.Instance.balance + inPlay >= data)
		{
			UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
			SendClearRequest();
			GameController.Instance.balance -=data;
		}
		else
		{
			return;
		}
		UpdateBalance(GameController.Instance.balance);
		Debug.Log(data);
		UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
	}

	/// <summary>
	/// Credits data with no checks and announces it in the status line.
	/// </summary>
	public void UpdateTransferPointResponse(int data)
	{
		GameController.Instance.balance += data;
		UpdateBalance(GameController.Instance.balance);
		Debug.Log(data);
		UpdateStatusMsg("Rs." + data + " has been added to your balance.");
	}

	/// <summary>
	/// Rebuilds the spin history and uses entry 0 to set the wheels instantly. It then enters
	/// STOP_BETTING (with its message) when 5 seconds or fewer remain, otherwise COUNTDOWN, and
	/// starts the countdown coroutine.
	/// </summary>
	public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode,
                                                             int powerSpinValue, List<SpinHistory> spinHistory , bool gameStarted)
    {
		string historyValue = string.Empty;
        int counter = 0;
        this.gameTime = gameTime;
        
        spinHistoryDict.Clear();
        foreach(SpinHistory history in spinHistory)
        {
            historyValue = history.luckyNo;
            spinHistoryDict.Add(counter, history);
            if(counter == 0)
            {
                // One wheel per digit: "472" → outer 4, mid 7, inner 2.
                int outerPos = System.Convert.ToInt32(historyValue.Substring(0, 1));
                int midPos = System.Convert.ToInt32(historyValue.Substring(1, 1));
                int innerpos = System.Convert.ToInt32(historyValue.Substring(2, 1));
                spinScriptCS.temp = outerPos;
                spinScriptCS2.temp = midPos;                           
                spinScriptCS3.temp = innerpos;
                spinScriptCS.startRotationImmediate(historyValue.Substring(0,1), 1);
                spinScriptCS2.startRotationImmediate(historyValue.Substring(1,1), 2);
                spinScriptCS3.startRotationImmediate(historyValue.Substring(2,1), 3);
            }
            counter++;
        }
		ShowSpinHistory();
        
        // The threshold of 5 matches the point where StartCountdown switches to STOP_BETTING.
        if(gameTime <= 5 )
        {
            gameState =(GameState.STOP_BETTING);
            DisableUI(true);  
        }
        else
        {
            EnableInfoAnimation(true);
        	gameState = GameState.COUNTDOWN;
        }

		// The display takes the argument directly; GameController.Instance.balance is set from it
		// a few lines below.
		UpdateBalance(balance);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);         
        UpdateInPlayChips(inplay);
        UpdateMsg();

        ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
        GameController.Instance.balance = balance;
        // A balance of zero or less hides the password button.
        if(balance <= 0){
        	UIManager.Instance.EnablePasswordButton(false);
        }
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
 
    }

	public void UpdateBalance(int balance)
	{
		UIManager.Instance.UpdateBalance(balance);
	}

	/// <summary>
	/// Stores the power-spin values and history now. The spin itself is deferred to
	/// WaitForGameOver, so it starts only when gameTime reaches 0.
	/// </summary>
	public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
	{
		this.powerSpinValue = powerSpinV;
		this.powerSpinMode = powerSpinM;
        UpdateSpinHistory(spinHistory);
		
		if(waitForGame != null)
			StopCoroutine(waitForGame);
		waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal);
		StartCoroutine(waitForGame);
	}

	public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
	{
		
	}

	/// <summary>
	/// The server's bal and betInplay replace local values. UIUpdate sets the seat's stake to the
	/// server's absolute chip count.
	/// </summary>
	public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        UIUpdate((SFSObject)dt, bal, betInplay);
        GameController.Instance.balance = bal; 
		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Each element is an SFSObject whose first key is the seat name and whose int value is the new
    /// stake. Remove then Add replaces any old value.
    /// </summary>
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
	{
		if(seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            foreach (SFSObject o in seatsChipsDoubeArr)
            {
				string[] keyArr = o.GetKeys();
				string seat = keyArr[0];
				int chip = o.GetInt(seat);
				UpdateChipsOnSeat(seat, chip);
				seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chip);
            }
        }
		GameController.Instance.balance = bal; 
		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
	}

	/// <summary>
	/// Takes the server totals, then Clear wipes seatBetDict and resets every seat button.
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
	/// Starts a new round. The last round's stakes are copied to previousBet before seatBetDict is
	/// cleared, and only when there were any, so an empty round keeps the older snapshot for
	/// Repeat. ClrAction runs before the clear, so Clear and Double stay enabled if stakes existed.
	/// </summary>
	public void UpdateResetResponse(string roomID, int gameTime)
	{
		// Stops the old countdown before the new enumerator replaces the field; afterwards it
		// could no longer be reached.
		if (countdownTimerCo != null)
            StopCoroutine(countdownTimerCo);
        countdownTimerCo = StartCountdown();

		UpdateBalance(GameController.Instance.balance);
		UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn (true);
		gameState = GameState.COUNTDOWN;
		inPlay = 0;
		// Enabling Repeat here is what lets SendRebetRequest replay previousBet.
		if(seatBetDict.Count > 0)
		{
			EnablePlayButton(ButtonType.REPEAT, true);
			previousBet.Clear();
			foreach(KeyValuePair<string, int> o in seatBetDict)
			{
				previousBet.Add(o.Key, o.Value);
			}
		}
		
		UpdateMsg();
		ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
		frameSparkle.Play("IdleFrameSparkle");
		highSparkle.Play("HighSparkleIdle");
		ClrAction();
		winSingleBetSlotInfoUI.SetActive(false);
		winDoubleBetSlotInfoUI.SetActive(false);
		winTripleBetSlotInfoRUI.SetActive(false);
		rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
		UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));
		UIManager.Instance.UpdateRoomID(roomID);
		this.gameTime = gameTime;
		UpdateTimer(gameTime);
		GameController.Instance.lagProcessed = false;
		EnableInfoAnimation(true);
		highlight.GetComponent<Highlight>().StopHighlightAnim();
		seatBetDict.Clear();
		CloseWinDialog();

		UpdateInPlayChips(inPlay);
		// inPlay is already 0, so this refunds nothing. It clears seats and tabs through Clear,
		// since gameState is now COUNTDOWN.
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

	/// <summary>
	/// Elements carry "seat" and "bet". Each seat's stake is replaced, not added to.
	/// </summary>
	public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
	{
		if(seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach (SFSObject o in seatsChipsArr)
            {
				string seat = o.GetText("seat");
				int chips = o.GetInt("bet");
                UpdateChipsOnSeat(seat, chips);
				seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chips);
            }
        }
		GameController.Instance.balance = bal; 
		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
	}

	/// <summary>
	/// A lastBet of 0 or less means the seat is empty: its UI is reset and the entry dropped. A
	/// positive value becomes the seat's new stake and refreshes the chip display.
	/// </summary>
	public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
	{
		GameController.Instance.balance = bal; 
		if(lastBet <= 0)
		{
			revertUISelectionSystem(seatNo);
		}

		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
		if(seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
		{
			seatBetDict.Remove(seatNo);
		}

		if(lastBet > 0)
		{
			seatBetDict.Remove(seatNo);
			seatBetDict.Add(seatNo, lastBet);
			OnUndo(seatNo, lastBet);
		}
	}

	/// <summary>
	/// Applies the server's seat stakes, then refreshes the group info UI so row and column totals
	/// match.
	/// </summary>
	public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
	{
		if(bets != null && bets.Count > 0)
        {
            foreach (SFSObject o in bets)
            {
				int chips = o.GetInt("bet");
				string seat = o.GetText("seat");
                UpdateChipsOnSeat(seat, chips);
				seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chips);
            }
        }
		GameController.Instance.balance = bal; 
		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
		GroupBtnScript.RefreshInfoUI();
	}

	/// <summary>
	/// Seats left with 0 chips are removed rather than stored. Once no seats remain, Clear and
	/// Double are disabled.
	/// </summary>
	public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
	{
		if(undobets != null && undobets.Count > 0)
        {
            foreach (SFSObject o in undobets)
            {
				int chips = o.GetInt("bet");
				string seat = o.GetText("seat");
                UpdateChipsOnSeat(seat, chips);
				seatBetDict.Remove(seat);
                if (chips > 0)
                    seatBetDict.Add(seat, chips);
            }
        }
		GameController.Instance.balance = bal; 
		Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);
		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
		GroupBtnScript.RefreshInfoUI();
		if(seatBetDict.Count <= 0)
		{
			EnablePlayButton(ButtonType.CLEAR, false);
			EnablePlayButton(ButtonType.DOUBLE, false);
		}
	}

	public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
	{
		if(randomBets != null && randomBets.Count > 0)
        {
            foreach (SFSObject o in randomBets)
            {
				int chips = o.GetInt("bet");
				string seat = o.GetText("seat");
                UpdateChipsOnSeat(seat, chips);
				seatBetDict.Remove(seat);
                seatBetDict.Add(seat, chips);
            }
        }
		GameController.Instance.balance = bal; 
		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
	}

	public void UpdatePaySlipResponse(string cmd, SFSObject obj)
	{
		
	}

	/// <summary>
	/// A betInplay above 0 means the bets were kept. Otherwise SendClearRequest(true) zeros inPlay
	/// and the seats without adding inPlay back to the balance.
	/// </summary>
	public void UpdateBetResponse(int bal, int betInplay)
	{
		Debug.Log("balkance: " + bal);
		Debug.Log("inplay: " + betInplay);
		if(betInplay > 0)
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
	/// Closes betting with blockers only (no status message), then sends every seat stake in a
	/// single request.
	/// </summary>
	public void UpdateStopBettingResponse()
	{
		DisableUI(false);
		SendAllBetRequest();
	}

	/// <summary>
	/// Shows bal on screen; GameController.Instance.balance is not assigned here.
	/// </summary>
	public void UpdateBetNotSavedResponse(int bal)
	{
		UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
		SendClearRequest(true);
		UpdateBalance(bal);
	}

	#region Coroutines

	/// <summary>
	/// Waits a second before each decrement. Starting at 20: five ticks later 15 plays the
	/// last-chance cue, at 5 the state becomes STOP_BETTING with the no-more-bets cue, and at 0
	/// STOP_COUNTDOWN ends the loop. StopGame ends it early.
	/// </summary>
	public IEnumerator StartCountdown()
	{
		while(gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
		{
			yield return new WaitForSeconds(1f);
			UpdateGameTimer(1, false);
			UpdateTimer(gameTime);
			if(gameTime == 15)
            {
				AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                UpdateStatusMsg(Constants.LAST_CHANCE);
            }
			if(gameTime <= 5)
			{
				gameState= GameState.STOP_BETTING;
				if(gameTime == 5) 
				{
					AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                	UpdateStatusMsg(Constants.NO_MORE_PLAY);
				}
			}
			if(gameTime <= 0)
			{
				gameState = GameState.STOP_COUNTDOWN;
			}
		}
	}


	/// <summary>
	/// Subtracts seconds and clamps at 0; WaitForGameOver depends on reaching exactly 0.
	/// </summary>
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

	#endregion

	#region REQUEST METHODS

	/// <summary>
	/// Refunds lastBet locally, even when it is 0, where nothing changes. For a non-group undo the
	/// seat must already be in seatBetDict; its stake drops by lastBet and the UI redraws through
	/// OnUndo. A group undo leaves seatBetDict unchanged.
	/// </summary>
	public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject dt = new SFSObject();
		dt.PutText("seatno", seat);
        dt.PutInt("lastbet", lastBet);
        dt.PutUtfString("cmd", "clrsb");
		GameController.Instance.balance += lastBet;
		inPlay -= lastBet;
		UpdateBalance(GameController.Instance.balance);
		UpdateInPlayChips(inPlay);
        if(lastBet > 0)
        {
			if(!Group)
			{
				int chips = seatBetDict[seat];
				chips -= lastBet;
				seatBetDict[seat] = chips;
				OnUndo(seat, chips);
			}
        }
    }

	/// <summary>
	/// Each element ("seat", "bet") lowers that seat's stake, and the seat must exist in
	/// seatBetDict. Seats that reach 0 stay in the dictionary with 0. The summed chips return to
	/// the balance, and Clear and Double switch off once inPlay is 0 or less.
	/// </summary>
	public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject dt = new SFSObject();
		int currentChip = 0;
		dt.PutSFSArray("undobets", betArray);
        dt.PutUtfString("cmd", "clrmb");
        int totalChip = 0;
        if(betArray != null && betArray.Count > 0)
        {
            foreach (SFSObject o in betArray)
            {
				int chips = o.GetInt("bet");
				string seat = o.GetText("seat");
				totalChip += chips;
				currentChip = seatBetDict[seat];
				currentChip -= chips;
				seatBetDict[seat] = currentChip;
				OnUndo(seat, currentChip);
            }
        }
		GameController.Instance.balance += totalChip;
		inPlay -= totalChip;
		UpdateBalance(GameController.Instance.balance);
		UpdateInPlayChips(inPlay);
		GroupBtnScript.RefreshInfoUI();
		if(inPlay <= 0)
		{
			EnablePlayButton(ButtonType.CLEAR, false);
			EnablePlayButton(ButtonType.DOUBLE, false);
		}
    }

	/// <summary>
	/// Seats are taken in dictionary order while the running total of current stakes stays within
	/// the balance. Balance 30 with A=10, B=15, C=20: totals 10, 25, 45, so A and B double for 25
	/// more, leaving 5, and NOT_ENOUGH_POINTS shows because 45 &gt; 30. A doubled stake over its
	/// length's limit is skipped, and MAX_LIMIT_REACHED, set last, replaces the other message.
	/// </summary>
	public void SendDoubleRequest(System.Action<Exception> onError)
    {
		if(gameState == GameState.COUNTDOWN)
		{
			try
			{
				ValidateDoubleBet();
				SFSObject dt = new SFSObject();
        		dt.PutUtfString("cmd", "double");
				int chipsRequired = 0;
				List<string> increasedBetChips = new List<string>();
				foreach(KeyValuePair<string, int> o in seatBetDict)
				{
					chipsRequired += o.Value;
					if(chipsRequired <= GameController.Instance.balance)
						increasedBetChips.Add(o.Key);
				}

				Debug.Log("chipsRequired after: " + chipsRequired);
				int inPlayIncreased = 0;
				bool maxLimitReached = false;
				foreach(string slot in increasedBetChips)
				{
					bool maxLimitReachedSlot = false;
					int prevBetOnSlot = 0;
					if(seatBetDict.ContainsKey(slot))
					{
						prevBetOnSlot = seatBetDict[slot];
					}
					int doubledChips = prevBetOnSlot * 2;
					Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);
					switch(slot.Length)
					{
						case 1:
						{
							if(doubledChips > GameController.Instance.singleBetLimit)
								maxLimitReachedSlot = true;
							break;
						}
						case 2:
						{
							if(doubledChips > GameController.Instance.doubleBetLimit)
								maxLimitReachedSlot = true;
							break;
						}
						case 3:
						{
							if(doubledChips > GameController.Instance.tripleBetLimit)
								maxLimitReachedSlot = true;
							break;
						}
					}

					if(!maxLimitReachedSlot)
					{
						UpdateChipsOnSeat(slot, doubledChips);
						seatBetDict[slot] = doubledChips;
						inPlayIncreased += prevBetOnSlot;
					}
					else
					{
						maxLimitReached = maxLimitReachedSlot;
					}
				}
				Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + GameController.Instance.balance);
				if(chipsRequired > GameController.Instance.balance)
				{
					UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
				}
				if(maxLimitReached)
				{
					UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
				}

				GameController.Instance.balance -= inPlayIncreased;
				inPlay += inPlayIncreased;

				UpdateBalance(GameController.Instance.balance);
				UpdateInPlayChips(inPlay);

			}
			catch(Exception e)
			{
				onError(e);
			}
		}
    }

	/// <summary>
	/// Validation runs before any change, so a throw leaves balance, inPlay and the seat untouched.
	/// On success curChip is added to the seat's existing stake.
	/// </summary>
	public void SendBetRequest(string seat, System.Action<Exception> onError)
    {
		if(gameState == GameState.COUNTDOWN)
		{
			try
			{
				int bet = curChip;
				ValidateSingleBet(bet, seat);
				
				inPlay += bet;
				GameController.Instance.balance -= bet;
				UpdateBalance(GameController.Instance.balance);
				UpdateInPlayChips(inPlay);
				
				int prevBalAdd = 0;
				if(seatBetDict.ContainsKey(seat))
				{
					prevBalAdd = seatBetDict[seat];
				}
				prevBalAdd += bet;
				seatBetDict[seat] = prevBalAdd;
				UpdateChipsOnSeat(seat, prevBalAdd);
			}
			catch (Exception e)    
			{    
				Debug.Log(e.ToString());
				onError(e);
			}           
		}
    }

	/// <summary>
	/// Sets an absolute stake. With 20 on the seat and currentBet 50, the extra 30 is checked
	/// against the balance, and 30+20 against the seat limit. The old 20 is refunded and 50
	/// charged, a net change of 30.
	/// </summary>
	public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
	{
		if(gameState == GameState.COUNTDOWN)
		{
			try
			{
				ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
				if(seatBetDict.ContainsKey(seat))
				{
					inPlay -= seatBetDict[seat];
					GameController.Instance.balance += seatBetDict[seat];
				}
				inPlay += currentBet;
				GameController.Instance.balance -= currentBet;
				UpdateBalance(GameController.Instance.balance);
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

	/// <summary>
	/// Charges curChip and raises inPlay, but records nothing in seatBetDict. The GroupName button
	/// is only redrawn with 0. The limit check uses the seat argument.
	/// </summary>
	public void SendGroupBetRequest(string seat, string GroupName, System.Action<Exception> onError)
	{
		AudioManager.Instance.PlayMusic(Music.BUTTON);
		if(gameState == GameState.COUNTDOWN)
		{
			try
			{
				int bet = curChip;
				ValidateSingleBet(curChip, seat, true);
				
				inPlay += bet;
				GameController.Instance.balance -= bet;
				UpdateBalance(GameController.Instance.balance);
				UpdateInPlayChips(inPlay);
				int prevBalAdd = 0;
				UpdateChipsOnSeat(GroupName, prevBalAdd);
			}
			catch (Exception e)    
			{    
				Debug.Log(e.ToString());
				onError(e);
			}           
		}
	}

	/// <summary>
	/// Stakes curChip on ten seats in one row or column. In section 2, row "3" gives "30"–"39" and
	/// column "3" gives "03", "13" … "93". In section 3, tab 4 adds 400: row "3" gives "430"–"439".
	/// ValidateMultiBet checks all ten before anything changes. Any other section leaves seat null,
	/// and the lookup then throws into onError.
	/// </summary>
	public void SendBetArrayRequest(int section, bool row, int tab, string name, System.Action<Exception> onError)
    {
        if(gameState == GameState.COUNTDOWN)
		{
			try
			{
				int totalChip = 0;
        		ISFSArray array = new SFSArray();
				int bet = curChip;
				string seat = null;
				ValidateMultiBet(section, row, tab, name);
				for(int index=0 ; index<10 ; index++)
				{
					seat = null;
					if(row)
					{

						if(section == 2)
							seat = string.Format("{0:D2}", index + System.Convert.ToInt32(name)*10);
						else if(section == 3)
						{
							int tabNoInt = (tab == 0) ? 0 : tab*100;
							seat = string.Format("{0:D3}", tabNoInt + (index + System.Convert.ToInt32(name)*10)); 
						}
					
					}
					else
					{
						if(section == 2)
							seat = string.Format("{0:D2}", index*10 + System.Convert.ToInt32(name));
						else if(section == 3)
						{
							int tabNoInt = (tab == 0) ? 0 : tab*100;
							seat = string.Format("{0:D3}", tabNoInt + (index*10 + System.Convert.ToInt32(name) ));
						}
					}

					bet = curChip;
					if(seatBetDict.ContainsKey(seat))
					{
						bet += seatBetDict[seat];
					}

					UpdateChipsOnSeat(seat, bet);
					seatBetDict[seat] = bet;
					
					totalChip += curChip;

				}
				GameController.Instance.balance -= totalChip;
				inPlay += totalChip;
				UpdateBalance(GameController.Instance.balance);
				UpdateInPlayChips(inPlay);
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
	/// The only method here that sends to the server. It sends every seatBetDict entry, including
	/// any left at 0 after undos, as a "seat"/"bet" pair in one "bet" request.
	/// </summary>
	public void SendAllBetRequest()
	{
		ISFSArray array = new SFSArray();
		foreach(KeyValuePair<string, int> o in seatBetDict)
		{
			ISFSObject data = new SFSObject();
			data.PutText("seat", o.Key);
			data.PutInt("bet", o.Value);
			array.AddSFSObject(data);
		}
        ISFSObject dt = new SFSObject();
		dt.PutSFSArray("bets", array);
		dt.PutUtfString("cmd", "bet");
        SFSConnect.Instance.SendExtensionRequest("bet", dt);
	}

	/// <summary>
	/// Replaces the section's earlier stakes: prevRandBets is refunded and those seats zeroed, then
	/// each new seat within its length's limit is charged. A seat over its limit is skipped, is not
	/// charged, and shows MAX_LIMIT_REACHED.
	/// </summary>
	public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
		if(gameState == GameState.COUNTDOWN)
		{
			
			if(betArray.Count > 0)
			{
				foreach(string item in prevBetSeatList)
				{
					seatBetDict.Remove(item);
					UpdateChipsOnSeat(item, 0);
				}
            }
			ISFSObject dt = new SFSObject();
			dt.PutSFSArray("bets", betArray);
			dt.PutInt("section", section);
			dt.PutInt("tab_index", tripleBetTabIndex);
			dt.PutUtfString("cmd", "randomBet");

			GameController.Instance.balance += prevRandBets;
			inPlay -= prevRandBets;

			int totalChips = 0;
			bool showMaxLimitMsg = false;
			if(betArray != null && betArray.Count > 0)
			{
				foreach(SFSObject o in betArray)
				{
					bool maxLimitReached = false;
					int chip = o.GetInt("bet");
					string seat = o.GetText("seat");
					switch(seat.Length)
					{
						case 1:
						{
							if(chip > GameController.Instance.singleBetLimit)
								maxLimitReached = true;
							break;
						}
						case 2:
						{
							if(chip > GameController.Instance.doubleBetLimit)
								maxLimitReached = true;
							break;
						}
						case 3:
						{
							if(chip > GameController.Instance.tripleBetLimit)
								maxLimitReached = true;
							break;
						}
					}

					if(!maxLimitReached)
					{
						seatBetDict[seat] = chip;
						UpdateChipsOnSeat(seat, chip);
						totalChips += chip;
					}
					else
					{
						showMaxLimitMsg = maxLimitReached;
					}
				}

			}

			GameController.Instance.balance -= totalChips;
			inPlay += totalChips;

			UpdateBalance(GameController.Instance.balance);
			UpdateInPlayChips(inPlay);

			if(showMaxLimitMsg)
			{
				UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
			}
		}
    }

	/// <summary>
	/// Refunds inPlay unless rejected. When rejected, inPlay is dropped without a refund. It runs
	/// only in COUNTDOWN or when rejected, and Clear resets the tabs, seatBetDict and every seat
	/// button.
	/// </summary>
	public void SendClearRequest(bool rejected = false)
    {
		if(gameState == GameState.COUNTDOWN || rejected)
		{

			ISFSObject dt = new SFSObject();
			dt.PutUtfString("cmd", "clear");
			GameController.Instance.balance += rejected ? 0 : inPlay;
			inPlay = 0;
			UpdateInPlayChips(inPlay);
			UpdateBalance(GameController.Instance.balance);
			Clear();
		}
    }

	/// <summary>
	/// Swaps the current stakes for the previousBet snapshot. With current A=10, previous B=20 and
	/// C=5, and balance 50: the 25 needed fits within 50+10, so the balance becomes 60−25=35.
	/// Repeat is disabled after one use.
	/// </summary>
	public void SendRebetRequest(Action<Exception> onError)
    {
		if(gameState == GameState.COUNTDOWN)
		{


			try
			{
				ValidateRebet();

				int totalChips = 0;
				int totalChipsCurRound = 0;
				List<string> seatList = new List<string>();
				List<string> deductableChipList = new List<string>();
				foreach(KeyValuePair<string, int> o in seatBetDict)
				{
					totalChips += o.Value;
					seatList.Add(o.Key);
				}

				// Every current seat's display is set to 0 first, so seats absent from previousBet
				// do not keep showing chips.
				foreach(string seat in seatList)
				{
					seatBetDict[seat] = 0;
					UpdateChipsOnSeat(seat, 0);
				}

				// The current bets are refunded in full before the previous round's bets are
				// charged, so ValidateRebet compares the previous-round total against balance
				// plus the current bets.
				GameController.Instance.balance += totalChips;
				inPlay -= totalChips;
				seatBetDict.Clear();
				
				foreach(KeyValuePair<string, int> o in previousBet)
				{
					int chipVal = o.Value;
					string seat = o.Key;
					UpdateChipsOnSeat(seat, chipVal);
					seatBetDict[seat] = chipVal;
					totalChipsCurRound+= chipVal;
				}
				GameController.Instance.balance -= totalChipsCurRound;
				inPlay += totalChipsCurRound;
				UpdateBalance(GameController.Instance.balance);
				UpdateInPlayChips(inPlay);
				EnablePlayButton(ButtonType.REPEAT, false);
			}
			catch(Exception e)
			{
				onError(e);
			}
		}
    }

	/// <summary>
	/// The balance check uses only the new amount, but the limit check adds the seat's existing
	/// stake. With a single limit of 100, seat "7" holding 90 and a bet of 20, the total is 110 and
	/// MaxLimitReachedException is thrown. Seat lengths other than 1 to 3 get no limit check.
	/// </summary>
	public void ValidateSingleBet(int bet, string seat, bool groupB = false)
	{
		int beforeValue = bet;
		if(beforeValue > GameController.Instance.balance)
		{
			throw new NotEnoughCoinsException();
		}
		if(seatBetDict.ContainsKey(seat))
		{
			beforeValue += seatBetDict[seat];
		}
		switch(seat.Length)
		{
			case 1:
			{
				if(beforeValue > GameController.Instance.singleBetLimit)
					throw new MaxLimitReachedException();
				break;
			}
			case 2:
			{
				if(beforeValue > GameController.Instance.doubleBetLimit)
					throw new MaxLimitReachedException();
				break;
			}
			case 3:
			{
				if(beforeValue > GameController.Instance.tripleBetLimit)
					throw new MaxLimitReachedException();
				break;
			}
		}
	}

	/// <summary>
	/// Requires 5×curChip within the balance, then checks curChip against the single limit on each
	/// of the seats "0" to "9". Either exception is logged and rethrown.
	/// </summary>
	private void ValidateOEBet(int section, bool row, int tab, string name)
	{
		int bet = curChip * 5;
		if(bet > GameController.Instance.balance)
		{
			throw new NotEnoughCoinsException();
		}
		List<string> seatList = new List<string>();
		seatList.Clear();
		for(int index=0 ; index<10 ; index++)
		{
			string seat = null;
			if(name == "E")
			{
				seat = index.ToString();
				seatList.Add(seat);
			}
			else
			{
				seat = index.ToString();
				seatList.Add(seat);
			}
		}
		foreach(string seat in seatList)
		{
			int chipUsed = curChip;
			try
			{
				ValidateSingleBet(chipUsed, seat);
			}
			catch(Exception e)
			{
				Debug.Log(e.ToString());
				throw e;
			}
		}
	}

	/// <summary>
	/// Builds exactly the seat names that SendBetArrayRequest later stakes, so the two formulas
	/// must change together. Affordability is checked once for all ten seats (10×curChip), then the
	/// limit for each seat.
	/// </summary>
	public void ValidateMultiBet(int section, bool row, int tab, string name)
	{
		int bet = curChip * 10;
		string seat = null;
		if(bet > GameController.Instance.balance)
		{
			throw new NotEnoughCoinsException();
		}
		for(int index=0 ; index<10 ; index++)
		{
			int chipUsed = curChip;
			seat = null;
			if(row)
			{

				if(section == 2)
					seat = string.Format("{0:D2}", index + System.Convert.ToInt32(name)*10);
				else if(section == 3)
				{
					int tabNoInt = (tab == 0) ? 0 : tab*100;
					seat = string.Format("{0:D3}", tabNoInt + (index + System.Convert.ToInt32(name)*10)); 
				}
			
			}
			else
			{
				if(section == 2)
					seat = string.Format("{0:D2}", index*10 + System.Convert.ToInt32(name));
				else if(section == 3)
				{
					int tabNoInt = (tab == 0) ? 0 : tab*100;
					seat = string.Format("{0:D3}", tabNoInt + (index*10 + System.Convert.ToInt32(name) ));
				}
			}

			try
			{
				ValidateSingleBet(chipUsed, seat);
			}
			catch(Exception e)
			{
				Debug.Log(e.ToString());
				throw e;
			}
		}
	}

	

	/// <summary>
	/// Throws only if not even one curChip stake fits within the balance plus the section's
	/// existing stakes, which GenRandomBet refunds. Its random picks are thrown away; the count
	/// that fits depends only on how many seats are picked. Section 3 draws from section3Slots for
	/// the current triple tab, indexes tab*100 to tab*100+99.
	/// </summary>
	public void ValidateRandBet(int section, int randBetChip)
	{
		List<string> items = null;
		List<string> finalItems = new List<string>();
		int tabStart = 0; 
		int tabEnd = 0;

		if(section == 1)
		{
			tabStart = 0;
			tabEnd = GameController.Instance.section1Slots.Count;
			items = new List<string>(GameController.Instance.section1Slots);
		}
		else if(section == 2)
		{
			tabStart = 0;
			tabEnd = GameController.Instance.section2Slots.Count;
			items = new List<string>(GameController.Instance.section2Slots);
		}
		else if(section == 3)
		{
			tabStart = GameController.Instance.tripleBetTabIndex * 100;
			tabEnd = (GameController.Instance.tripleBetTabIndex+1)*100;
			items = new List<string>();
			for(int index=tabStart ; index<tabEnd ; index++)
			{
				items.Add(GameController.Instance.section3Slots[index] + "");
			}
		}
		else if(section == 4)
		{
			tabStart = 0;
			tabEnd = GameController.Instance.section4Slots.Count;
			items = new List<string>(GameController.Instance.section4Slots);
		}
		else if(section == 5)
		{
			tabStart = 0;
			tabEnd = GameController.Instance.section5Slots.Count;
			items = new List<string>(GameController.Instance.section5Slots);
		}
		else if(section == 6)
		{
			tabStart = 0;
			tabEnd = GameController.Instance.section6Slots.Count;
			items = new List<string>(GameController.Instance.section6Slots);
		}

		int chipsExcludingPrevBets = 0;
		foreach(string seat in items)
		{
			if(seatBetDict.ContainsKey(seat))
			{
				chipsExcludingPrevBets += seatBetDict[seat];
			}

		}

		// Each pick is removed from items, so finalItems holds distinct seats.
		for(int index = 0 ; index < randBetChip ; index++)
		{
			int randomIndex = UnityEngine.Random.Range(0, items.Count);
			string seat = items[randomIndex];
			finalItems.Add(seat);
			items.Remove(seat);
		}

		int balanceAccumlator = 0;
		int numAvailToPlay = 0;
		ISFSArray array = new SFSArray();
		foreach(string obj in finalItems)
		{
			balanceAccumlator += curChip;
			if(balanceAccumlator <= GameController.Instance.balance + chipsExcludingPrevBets)
			{
                numAvailToPlay++;
			}
		}
		if(numAvailToPlay <= 0)
		{
			throw new NotEnoughCoinsException();
		}
	}

	/// <summary>
	/// Walks seats in dictionary order with a running total. It throws when no seat fits within the
	/// balance, including when seatBetDict is empty. SendDoubleRequest repeats the same walk to
	/// choose which seats to double.
	/// </summary>
	public void ValidateDoubleBet()
	{
		int totalChipsAccu = 0;
		List<string> seatList = new List<string>();
		foreach(KeyValuePair<string, int> o in seatBetDict)
		{
			totalChipsAccu += o.Value;
			if(totalChipsAccu <= GameController.Instance.balance)
				seatList.Add(o.Key);

		}

		if(seatList.Count <= 0)
		{
			throw new NotEnoughCoinsException();
		}
	}

	/// <summary>
	/// The previous round's total must fit within the balance plus the current stakes, because
	/// SendRebetRequest refunds those before charging.
	/// </summary>
	public void ValidateRebet()
	{
		int totalChips = 0;
		int totalChipsPrevRound = 0;

		foreach(KeyValuePair<string, int> o in seatBetDict)
		{
			totalChips += o.Value;
		}

		foreach(KeyValuePair<string, int> o in previousBet)
		{
			totalChipsPrevRound += o.Value;
		}

		if(totalChipsPrevRound > GameController.Instance.balance + totalChips)
		{
			throw new NotEnoughCoinsException();
		}
	}

	#endregion
	/// <summary>
	/// With notification, UpdateMsg shows the STOP_BETTING message and raises the blockers; without
	/// it, only the blockers come up. Either way all four play buttons, the close button and the
	/// info animation are switched off.
	/// </summary>
	private void DisableUI(bool notification = true)
	{
		DisableInputFields();
		gameState = GameState.STOP_BETTING;
		 if(notification)
            UpdateMsg();
        else
            EnableBlocker(true);
		UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn (false);
		UIManager.Instance.OnCloseInfoDialog();
		UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));
		EnablePlayButton(ButtonType.CLEAR, false);
		EnablePlayButton(ButtonType.DOUBLE, false);
		EnablePlayButton(ButtonType.INFO, false);
		EnablePlayButton(ButtonType.REPEAT, false);
		EnableInfoAnimation(false);
	}

	/// <summary>
	/// Replaces the history keyed by list position, so ShowSpinHistory shows the first six entries
	/// the server sent.
	/// </summary>
	private void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();
        int counter = 0;

        foreach(var e in dt)
        {

            spinHistoryDict.Add(counter, e);
            counter++;
        }
    }


	/// <summary>
	/// For "472" at key k: slot k shows "472", slot k+6 shows "72" and slot k+12 shows "2". Keys of
	/// 6 and above are ignored.
	/// </summary>
	public void ShowSpinHistory()
	{
		string number = string.Empty;
		
		foreach(var item in spinHistoryDict)
		{
			if(item.Key < 6)
			{
				
				number = item.Value.luckyNo;
				string doubleNo = number.Substring(1,2);
				string singleNo = number.Substring(2,1);
				UpdateGamePlayHistory(item.Key, number);
				UpdateGamePlayHistory(item.Key+6, doubleNo);
				UpdateGamePlayHistory(item.Key+12, singleNo);
			}
		}
	}

	/// <summary>
	/// Wipes the history, the stakes and seat UI, then restores curChip to the default chip.
	/// </summary>
	public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }

	/// <summary>
	/// seatBetDict is emptied before ClrAction, so ClrAction sees a total of 0 and disables Clear
	/// and Double. UpdateResetResponse calls ClrAction before clearing, so there they can stay
	/// enabled.
	/// </summary>
	public void Clear()
    {
		rightPanel.GetComponent<tripleNumberPanelSwitch>().ResetTabs();
		rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
        seatBetDict.Clear();

        ClrAction();
    }

    /// <summary>
    /// Resets every registered seat button and both random-button rows. Clear and Double go off
    /// only when seatBetDict holds no chips on a registered seat, and Info is always re-enabled.
    /// </summary>
    public void ClrAction()
    {
        int totalChipsPlayed = 0;
        foreach (var obj in betButtons)
        {
            obj.clear();
            if(seatBetDict.ContainsKey(obj.seat))
            {
                totalChipsPlayed += seatBetDict[obj.seat];
            }
        }

        UIManager.Instance.OnClearLeftRandom();
		UIManager.Instance.OnClearRightRandom();

        if(totalChipsPlayed <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
		
		EnablePlayButton(ButtonType.INFO, true);
    }

    /// <summary>
    /// Waits a frame at a time until the countdown reaches 0, so it depends on StartCountdown
    /// running. The server's post-round balance is applied before the spin starts.
    /// </summary>
    IEnumerator WaitForGameOver(string lucky, int winAmount, int singleW, int doubleW, int tripleW, bool hasWin, int bal)
    {
        while(gameTime > 0) yield return null;
        if(hasWin)
        {
            winTxt.text = "WIN: " + winAmount;
        }
        else
            winTxt.text = string.Empty;
		GameController.Instance.balance = bal;
        ResetHighlight();
        StartWheelRotation(lucky, winAmount, singleW, doubleW, tripleW);
    }

	IEnumerator updateWin(int win)
    {
        Debug.Log(win + " win");
        winTxt.text = string.Empty;
        yield return new WaitForSeconds(11);
        winTxt.text = win.ToString();
    }

	/// <summary>
	/// chip is a seat count. It validates, gathers the section's seats and their existing stakes,
	/// and picks chip distinct random seats. Each pick gets curChip while the running total fits
	/// within the balance plus the refunded stakes. For example, balance 100, existing stakes 30,
	/// curChip 10 and 15 seats: 13 seats fit (130), and the result is PARTIAL.
	/// </summary>
	public RandomBet GenRandomBet(int section, int chip, System.Action<Exception> onError)
    {
        int totalChips = 0;

        ISFSArray betArray = new SFSArray();
		int prevTotBets = 0;
		try
		{
			ValidateRandBet(section, chip);
			List<string> items = null;
			List<string> finalItems = new List<string>();
			int tabStart = 0; 
			int tabEnd = 0;

			#region Assignment
			if(section == 1)
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section1Slots.Count;
				items = new List<string>(GameController.Instance.section1Slots);
			}
			else if(section == 2)
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section2Slots.Count;
				items = new List<string>(GameController.Instance.section2Slots);
			}
			else if(section == 3)
			{
				tabStart = GameController.Instance.tripleBetTabIndex * 100;
				tabEnd = (GameController.Instance.tripleBetTabIndex+1)*100;
				items = new List<string>();
				for(int index=tabStart ; index<tabEnd ; index++)
				{
					items.Add(GameController.Instance.section3Slots[index] + "");
				}
			}
			else if(section == 4)
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section4Slots.Count;
				items = new List<string>(GameController.Instance.section4Slots);
			}
			else if(section == 5)
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section5Slots.Count;
				items = new List<string>(GameController.Instance.section5Slots);
			}
			else if(section == 6)
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section6Slots.Count;
				items = new List<string>(GameController.Instance.section6Slots);
			}
			#endregion

			List<string> prevBetSeatList = new List<string>();
			foreach(string seat in items)
			{
				if(seatBetDict.ContainsKey(seat))
				{
					prevTotBets += seatBetDict[seat];
					prevBetSeatList.Add(seat);
				}

			}

			for(int index = 0 ; index < chip ; index++)
			{
				int randomIndex = UnityEngine.Random.Range(0, items.Count);
				string seat = items[randomIndex];
				finalItems.Add(seat);
				items.Remove(seat);
			}

			foreach(string obj in finalItems)
			{
				totalChips += curChip;
				if(totalChips <= GameController.Instance.balance + prevTotBets)
				{
					SFSObject dt = new SFSObject();
					dt.PutText("seat", obj);
					dt.PutInt("bet", curChip);
					betArray.AddSFSObject(dt);
				}
			}
			SendRandomBetRequest(section, betArray, GameController.Instance.tripleBetTabIndex, prevTotBets, prevBetSeatList, totalChips, prevTotBets);
		}
		catch(Exception e)
		{
			onError(e);
		}
		

		// SendRandomBetRequest's charge is already in the balance, so FULL is read from the seats
		// sent: all chip of them. After an error betArray is still empty, so a failed validation
		// returns NONE.
		if(betArray.Count > 0 && betArray.Count == chip)
		{
			return RandomBet.FULL;
		}
		else if(betArray.Count > 0)
		{
			return RandomBet.PARTIAL;
		}
        
		return RandomBet.NONE;
    }

    /// <summary>
    /// Clears the named seat button if it carries a UISetup. Otherwise the name maps to a slot in
    /// GameController.notResBtns: "50"→0, "100"→1 … "900"→9, and any other name falls through to 0.
    /// </summary>
    private void revertUISelectionSystem(string seatNo)
    {
        if(GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup setup = GameObject.Find(seatNo).GetComponent<UISetup>();
            setup.clear();
        }
        else
        {
            int btnIndex = 0;
            if(seatNo == "50")
            {
                btnIndex = 0;
            }
            else if(seatNo == "100")
            {
                btnIndex = 1;
            }
            else if(seatNo == "200")
            {
                btnIndex = 2;
            }
            else if(seatNo == "300")
            {
                btnIndex = 3;
            }
            else if(seatNo == "400")
            {
                btnIndex = 4;
            }
            else if(seatNo == "500")
            {
                btnIndex = 5;
            }
            else if(seatNo == "600")
            {
                btnIndex = 6;
            }
            else if(seatNo == "700")
            {
                btnIndex = 7;
            }
            else if(seatNo == "800")
            {
                btnIndex = 8;
            }
            else if(seatNo == "900")
            {
                btnIndex = 9;
            }

            UISetup setup = GameController.Instance.notResBtns[btnIndex].GetComponent<UISetup>();
            setup.clear();
        }
    }

    /// <summary>
    /// Three-character seats are found inside their tab by path; other names go through
    /// GameObject.Find. A found object without a UISetup is ignored.
    /// </summary>
    private void OnUndo(string seatNo, int chip)
    {
        int seatNoLength = seatNo.Length;
        if(seatNoLength == 3)
        {
			string tabNameNo = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(seatNo)/100f)*100);
			int tabIndex = System.Convert.ToInt32(seatNo.Substring(0, 1));
			tripleNumberPanelSwitch ins = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
			GameObject panelTab = ins.GetTabById(tabIndex);
			UISetup seat = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
			seat.OnUndo(chip);
        }
        else if(GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup setup = GameObject.Find(seatNo).GetComponent<UISetup>();
            setup.OnUndo(chip);
        }
    }

    /// <summary>
    /// Hides the win label, then redraws one seat's chip count with the same lookup OnUndo uses.
    /// chip is the seat's total, not an increment.
    /// </summary>
    public void UpdateChipsOnSeat(string seatNo, int chip)
    {
		EnableWinLabel(false);
		UISetup setup = new UISetup();
        int seatNoLength = seatNo.Length;
        if(seatNoLength == 3)
		{
			string tabNameNo = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(seatNo)/100f)*100);
			int tabIndex = System.Convert.ToInt32(seatNo.Substring(0, 1));
			tripleNumberPanelSwitch ins = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
			GameObject panelTab = ins.GetTabById(tabIndex);
			UISetup seat = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
			seat.valueUpdates(chip, false);
        }
        else if(GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            setup = GameObject.Find(seatNo).GetComponent<UISetup>();
            setup.valueUpdates(chip, false);
        }
    }

   
    

	private void HandleHistory(ISFSObject dt)
    {
    }
    

	/// <summary>
	/// Reads "bet", "section" and "seatno" from the server object and stores the bet as the seat's
	/// absolute stake, replacing any local total.
	/// </summary>
	public void UIUpdate(SFSObject dt, int bal, int betInplay)
    {
        int chip = dt.GetInt("bet");
		int section = dt.GetInt("section");
        string seat = dt.GetText("seatno");

		GameController.Instance.balance = bal;
		UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);

		seatBetDict[seat] = chip;

		int seatLength = seat.Length;
        if(seatLength == 3)
		{
			string tabNameNo = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(seat)/100f)*100);
			int tabIndex = System.Convert.ToInt32(seat.Substring(0, 1));
			tripleNumberPanelSwitch ins = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
			GameObject panelTab = ins.GetTabById(tabIndex);
			UISetup btnSelected = panelTab.transform.Find("InnerFrame/" + seat).GetComponent<UISetup>();
			btnSelected.valueUpdates(chip, false);
        }
        else if(GameObject.Find(seat).GetComponent<UISetup>())
        {
            UISetup btnSelected = GameObject.Find(seat).GetComponent<UISetup>();
            btnSelected.valueUpdates(chip, false);
        }
        
    }

	/// <summary>
	/// Splits the lucky number into three digits, one per wheel, after cancelling earlier wheel
	/// tweens. The centre animation depends on GameController.playerBonus. Result text is hidden
	/// until Res reveals it 8 seconds later.
	/// </summary>
	public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
	{
		wheel.GetComponent<Wheel>().CancelTweens();
		string rotationIndexStr = luckyNo.Substring(0, 1);
		int rotationIndexInt = Int32.Parse(rotationIndexStr);
		rotationIndexStr = luckyNo.Substring(1, 1);
		int rotationIndexInt2 = Int32.Parse(rotationIndexStr);
		rotationIndexStr = luckyNo.Substring(2, 1);
		int rotationIndexInt3 = Int32.Parse(rotationIndexStr);

		AudioManager.Instance.wheelSpinSound.Play();
		Result.text = string.Empty;

		spinScriptCS.temp = rotationIndexInt;
		spinScriptCS2.temp = rotationIndexInt2;
		spinScriptCS3.temp = rotationIndexInt3;

		ShowResultTxt(luckyNo, totalWon);
		spinScriptCS.startRotation(rotationIndexInt.ToString(), 1);
		spinScriptCS2.startRotation(rotationIndexInt2.ToString(), 2);
		spinScriptCS3.startRotation(rotationIndexInt3.ToString(), 3);
		if(GameController.Instance.playerBonus)
		{
			wheel.GetComponent<Wheel>().StartCenterWheelRotation("twoxthreexanim");
		}
        else
        {
            wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
        }
		StartCoroutine(Highlight(rotationIndexInt.ToString(), rotationIndexInt2.ToString(), rotationIndexInt3.ToString(), totalWon, single, doubleW, triple));
		
	}

	/// <summary>
	/// Timeline after the spin starts: the outer digit at 5s, the mid digit plus power-mode scaling
	/// at 6s, and the inner digit, frame and winning seats at 7.6s. HighlightWonNumber sets
	/// totalBetWinChips just before it is compared with 900.
	/// </summary>
	IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
        yield return new WaitForSeconds(5);
		highlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        highlight.GetComponent<Highlight>().outerHighlight.SetActive(true);
        highlight.GetComponent<Highlight>().outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
        yield return new WaitForSeconds(1);
        highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
        ScalePowerModeOnSpin(this.powerSpinMode, this.powerSpinValue);
        yield return new WaitForSeconds(1.6f);
        highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
		highlight.GetComponent<Highlight>().frame.SetActive(true);
        HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
		wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
		if(totalBetWinChips >= 900)
		{
			wheel.GetComponent<Wheel>().ThrowCoins();
		}
        EnableWinLabel(true);
		ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
		frameSparkle.Play("FrameWin");
		highSparkle.Play("HighSparkle");
		ShowSpinHistory();
    }

	/// <summary>
	/// Clears the win label and queues Res to reveal the number once the wheels have settled.
	/// </summary>
	void ShowResultTxt(string number, int totalWin)
	{
		Result.gameObject.SetActive(false);
		Result.text = number;
		EnableWinLabel(false);
		StartCoroutine(Res(number, totalWin));
	}

	IEnumerator resJJ(string number)
	{
		yield return new WaitForSeconds(3f);
		UpdateResult(number);
	}
	
	/// <summary>
	/// Uses real time, so timeScale changes do not stretch it. ClearBtnPressed clears stakes only
	/// if gameState has returned to COUNTDOWN by then; otherwise it just closes input fields.
	/// </summary>
	IEnumerator Res(string number, int totalWin)
	{
		yield return new WaitForSecondsRealtime(8f);
		ClearBtnPressed();
		
		AudioManager.Instance.wheelSpinSound.Stop();
		LeanTween.cancel(Result.gameObject);
		// Snaps the result to zero scale, then activates it and grows it to full size over 0.3s.
		LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0f).setOnComplete(() =>
		{
			Result.gameObject.SetActive(true);
			LeanTween.scale(Result.gameObject, new Vector3(1, 1, 1), .3f);
		});
		UpdateBalance(GameController.Instance.balance);
		UpdateInPlayChips(inPlay);
	}

	/// <summary>
	/// Blanks every history text and drops the stored entries; the next ShowSpinHistory then shows
	/// nothing until new history arrives.
	/// </summary>
	public void ClearHistory()
	{
		for(int index=0 ; index<gamePlayHis.Length ; index++)
		{
			UpdateGamePlayHistory(index, string.Empty);
		}
        spinHistoryDict.Clear();
	}

	/// <summary>
	/// Mutes audio and sets STOP_COUNTDOWN. That ends StartCountdown at its next check and blocks
	/// every method that requires COUNTDOWN.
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
	/// Restores curChip to the first chip's value; the array itself is null-checked, but not its
	/// first entry.
	/// </summary>
	public void Reset()
	{
		if(selectedChip != null) curChip = selectedChip[0].GetComponent<HoverButton>().chips;
	}

	/// <summary>
	/// Tweens the image's colour over 0.3s; a null image is skipped.
	/// </summary>
	public void UpdateTxtColor(Image text, Color32 color)
	{
		if(text != null)
		{
			LeanTween.color(text.GetComponent<RectTransform>(),color,.3f);
		}
	}
}
