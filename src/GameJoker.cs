using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Behaviour class for Joker : class encapsulates the game rules and behavior for Joker.
/// </summary>
public class GameJoker : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Bet, double, rebet, random and clear requests act only while this is COUNTDOWN.
    /// </summary>
    private GameState gameState;
    private int gameTime;
    /// <summary>
    /// These lists are static and therefore shared by every GameJoker. DisableInputFields,
    /// ClrAction and DisablePlay walk them.
    /// </summary>
    static public List<ButtonJJ> betButtons = new List<ButtonJJ>();
    static public List<GroupButtonJJ> grpBetButtons = new List<GroupButtonJJ>();

    [HideInInspector]
    public int curChip{ get; set; }
    /// <summary>
    /// Chips staked this round on the client. Every stake moves the same amount from
    /// GameController's balance into this value, and every refund moves it back.
    /// </summary>
    public int inPlay { get; set; }
    public int gameTimeR
    {
        get{ return gameTime; }
        set{ gameTime = value; }
    }
    public bool bettingOpen { get { return gameState == GameState.COUNTDOWN; } }

    public bool powerSpinMode{ get; set; }

    public int powerSpinValue{ get; set; }

    public int singleBetWinChips { get; set; }

    public int doubleBetWinChips { get; set; }

    public int totalBetWinChips { get; set; }


    private readonly object lock_ = new object();

    public GameObject betSlotInfoLayer;

    public Button clearBtn;
    public Button rebetBtn;
    public Button infoBtn;
    public Button doubleUpBtn;
    public Sprite BtnEnabled;
    public GameObject wheel;
    public GameObject highlight;

    private Animator infoAnimator;

    public Text txtInPlay;
    public Text winTxt;
    public Text winNameTxt;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    public Image ButtonBlocker;
    public Image ButtonBlocker2;
    public Image timerImg;
    public Transform Result;
    public GameObject scoreCadAnim;
    public Transform[] gamePlayHis;
    public Sprite[] CardSuiteI;
    public Sprite[] CardValueI;

    public Sprite normalSprite;
    public Sprite betSprite;
    public Sprite winSprite;

    public Sprite normalPlayWinBG;
    public Sprite wonPlayWinBG;
    public Image playWinWI;
    public Text Balance;
    public InstructionPanel instructionPanel;
    public Transform chipHighlight;
    public GameObject[] selectedChip;
    public Button[] secLeftRandom;
    public Sprite randSpritesDisabled;
    public bool FirstGame;
    public GameObject chipVPrefab;
    public Transform rowButtonPanel, columnButtonPanel, betButtonContainer;

    private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
    [HideInInspector]
    public GameObject spinWheelCtrl0;
    [HideInInspector]
    public SpinWheelnew spinScriptCS0;
    [HideInInspector]
    public GameObject spinWheelCtrl1;
    [HideInInspector]
    public SpinWheelnew spinScriptCS1;

    public GameObject infoPanel;
    public GameObject betChipPrefab;
    /// <summary>
    /// Seat name to total chips staked on that seat this round. Group stakes are kept apart, in
    /// groupBetDict.
    /// </summary>
    public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
    public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
    public Text currentDateT;
    public WinDialogJJ winDialogJJ;
    public Text gameVersion;

    /// <summary>
    /// Snapshot of the last finished round, taken in UpdateResetResponse and placed again by
    /// Repeat.
    /// </summary>
    public Dictionary<string, int> previousBet = new Dictionary<string, int>();
    public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();

    private IEnumerator countdownTimerCo, waitForGame;

    /// <summary>
    /// Number of random cells for each random button, matched by index with secLeftRandom. It needs
    /// at least as many entries as there are buttons.
    /// </summary>
    private int[] sec2RandBetChips = { 4, 6, 8, 10 };

    /// <summary>
    /// Gets the transform of the result display.
    /// </summary>
    /// <returns>The result transform, or null when none is set.</returns>
    public Transform GetResult()
    {
        Transform resultTransform = null;
        if (Result)
        {
            resultTransform = Result.transform;
        }
        return resultTransform;
    }

    // Use this for initialization
    private void Start()
    {
        gameVersion.gameObject.SetActive(false);
        FirstGame = true;
        instructionPanel.gameObject.SetActive(false);
        UpdateGameVersion();
    }

    private void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }
    // Update is called once per frame
    void Update()
    {
        if (UIManager.Instance.inputType == InputType.KEY)
        {
            // Bet-button input fields are turned off whenever focus is not on an InputField,
            // including when nothing is selected.
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                
                if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                {
                    DisableInputFields();
                }
                
                // Keyboard shortcuts act only during COUNTDOWN and only while something is
                // selected. UpdateKeyMapping relies on that selection not being null.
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
		
        // "hh" and "tt" give 12-hour time with an AM or PM marker. The label is rebuilt every
        // frame.
        currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
    }
    /// <summary>
    /// Update the key mapping present on joker
    /// </summary>
    private void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().
                                FindSelectableOnLeft();
            
            if (nextSelectable != null)
            {
                // Arrow navigation selects a number only when the neighbour carries ButtonJJ.
                // Other selectables are ignored.
                if (nextSelectable.GetComponent<ButtonJJ>())
                {
                    nextSelectable.GetComponent<ButtonJJ>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().
                                    FindSelectableOnRight();
            
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<ButtonJJ>())
                { 
                    nextSelectable.GetComponent<ButtonJJ>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().
                                        FindSelectableOnUp();
            
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<ButtonJJ>())
                {
                    nextSelectable.GetComponent<ButtonJJ>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().
                                        FindSelectableOnDown();
            
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<ButtonJJ>())
                {
                    nextSelectable.GetComponent<ButtonJJ>().numberSelection();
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
            // With the info panel open, Escape only closes it, and a second Escape quits.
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

    void Quit()
    {
		
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }
    /// <summary>
    /// Disable input fields present on joker
    /// </summary>
    public void DisableInputFields()
    {
        foreach (ButtonJJ obj in betButtons)
        {
            obj.DisableInputField();
        }
    }
    /// <summary>
    /// Initialize the users values :.
    /// </summary>
    /// <param name="gID">from Lobby</param>
    public void Init(string gID)
    {
        seatBetDict = new Dictionary<string, int>();
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();
        infoPanel.SetActive(false);
        // AddListener appends, so handlers added by earlier Init calls stay attached.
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
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        highlight.SetActive(false);

        infoAnimator = infoBtn.GetComponent<Animator>();
        // The first chip is the default selection. Reset returns curChip to the same chip.
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        selectedChip[0].GetComponent<HoverButton>().SelectChip(curChip);
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 4);

        // The wheel children are found by name. If "outerWheel" or "midWheel" is renamed, Find
        // returns null and this line throws.
        spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
        spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));

        spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));


        for (int i = 0; i < rowButtonPanel.childCount; i++)
        {
            GameObject chipValueGO = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));

            // The chip overlays start hidden. Rows sit at the cell centre, columns at (17.5,
            // -7.5), and bet cells at (0, -20) with the label "Play".
            chipValueGO.transform.localPosition = new Vector3(0, 0);
            rowButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = chipValueGO;
            chipValueGO.GetComponent<Image>().enabled = false;
            chipValueGO.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            chipValueGO.transform.GetChild(0).GetComponent<Text>().color = Color.white;
        }

        for (int i = 0; i < columnButtonPanel.childCount; i++)
        {
            GameObject chipValueGO = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
            columnButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = chipValueGO;

            chipValueGO.transform.localPosition = new Vector3(17.5f, -7.5f);
            chipValueGO.GetComponent<Image>().enabled = false;
            chipValueGO.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            chipValueGO.transform.GetChild(0).GetComponent<Text>().color = Color.white;
        }


        for (int i = 0; i < betButtonContainer.childCount; i++)
        {
            GameObject chipValueGO = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
            chipValueGO.transform.localPosition = new Vector3(0, -20.0f);

            betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().valueChipG = chipValueGO;

            betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().DisableInputField();
            chipValueGO.GetComponent<Image>().enabled = false;
            chipValueGO.transform.GetChild(0).GetComponent<Text>().text = "Play";
        }

        scoreCadAnim.SetActive(false);
        ResetHighlight();
        DisableInputFields();
        winDialogJJ.EnableDialog(false);
    }
    /// <summary>
    /// Resets the highlight present on the wheel to default state
    /// </summary>
    public void ResetHighlight()
    {
        highlight.GetComponent<HighLightJJ>().Reset();
    }
    /// <summary>
    /// Updates the winning number which has come from the server.
    /// </summary>
    /// <param name="number">winning number.</param>
    public void UpdateResult(string number)
    {
        // An empty string hides both card images. StartWheelRotation uses this while the wheel
        // spins.
        if (number != string.Empty)
        {
            Result.GetChild(0).GetComponent<Image>().enabled = true;
            Result.GetChild(1).GetComponent<Image>().enabled = true;
            // The result is two digits: the first indexes CardValueI and the second CardSuiteI.
            // "37" shows CardValueI[3] and CardSuiteI[7]. Only the first two characters are read,
            // and a non-digit throws FormatException.
            int index1 = int.Parse(number.Substring(0, 1));
            int index2 = int.Parse(number.Substring(1, 1));
            Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[index1];
            Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[index2];

        }
        else
        {
            Result.GetChild(0).GetComponent<Image>().enabled = false;
            Result.GetChild(1).GetComponent<Image>().enabled = false;
        }
    }


    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            // The chip count is copied into a local inside the loop because the lambda runs later,
            // on click. Reading secRandBetChips[i] inside the lambda would use the value i has
            // after the loop ends, which equals randButtons.Length and is outside the array.
            int randomChip = secRandBetChips[i];
            randButtons[i].onClick.AddListener(() =>
                {            
                    RandBet(section, randomChip);
                });

        }


    }

    public void ClearGroupButtonValue()
    {
        GroupButtonJJ[] GrpBTNlIST = FindObjectsOfType<GroupButtonJJ>();
        foreach (GroupButtonJJ GrpBTN in GrpBTNlIST)
        {
            GrpBTN.clearV();
        }


    }

    public void UpdateTotalBalanceGroup()
    {
        GroupButtonJJ[] GrpBTNlIST = FindObjectsOfType<GroupButtonJJ>();
        foreach (GroupButtonJJ GrpBTN in GrpBTNlIST)
        {
            GrpBTN.UpdateTotalAmount();
        }


    }

    /// <summary>
    /// Updates the balance.
    /// </summary>
    /// <param name="data">updated balance.</param>
    public void UpdateBalance(int data)
    {
        UIManager.Instance.UpdateBalance(data);
        Balance.text = data.ToString();
    }

    /// <summary>
    /// On random bet pressed.
    /// </summary>
    /// <param name="section">section</param>
    /// <param name="randomChip">number of chips placed on buttons</param>
    public void RandBet(int section, int randomChip)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        // Random buttons always pass section 4, set in Init.
        Galnevio.RandomBet result = GenRandomBet(section, randomChip, OnError);
        bool placed = false;
        bool partial = false;
        switch (result)
        {
            case Galnevio.RandomBet.FULL:
                placed = true;
                break;
            case Galnevio.RandomBet.PARTIAL:
                placed = true;
                partial = true;
                break;
            case Galnevio.RandomBet.NONE:
                placed = false;
                break;
        }

        // A partial placement shows the same points warning as a failed one.
        if (!placed || partial)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
    }

    /// <summary>
    /// Error occured to handle the same.
    /// </summary>
    /// <param name="e">E.</param>
    public void OnError(Exception e)
    {
        // Any exception other than MaxLimitReachedException is reported as not enough points.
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
    /// On section is cleared.
    /// </summary>
    public void OnClearLeftRandom()
    {
        int index = 0;
        
        foreach (Button randomButton in secLeftRandom)
        {
            randomButton.GetComponent<Image>().sprite = randSpritesDisabled;
            index++;
        }
    }

    /// <summary>
    /// Get seat by its seat number.
    /// </summary>
    /// <returns>The seat by seat no.</returns>
    /// <param name="seatNo">Seat no.</param>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Highlight the buttons on wheel after winning number is found
    /// </summary>
    /// <param name="number">Number.</param>
    /// <param name="totalWin">Total win.</param>
    /// <param name="s">single win</param>
    /// <param name="d">double win</param>
    /// <param name="t">triple win</param>
    public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        singleBetWinChips = 0;
        totalBetWinChips = 0;
        string firstChar = number.Substring(0, 1);
        string secondChar = number.Substring(1, 1);
		
        // The winning seat is the object named by the two digits, such as "37". Its child at index
        // 1 must carry SpriteChangeJJ.
        GameObject winningGameObject = GameObject.Find(firstChar + secondChar);
		
        winningGameObject.transform.GetChild(1).GetComponent<SpriteChangeJJ>().PlayAnimation();
        totalBetWinChips = totalWin;
        if (totalBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            SwitchSpritePlayWin(true);
            AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
            // The win dialog opens 4 seconds after this and closes 7 seconds after that.
            StartCoroutine(winHighLight(totalWin, number));
        }

        if (ButtonBlocker2)
        {
            ButtonBlocker2.gameObject.SetActive(false);
        }

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        EnablePlayButton(ButtonType.INFO, true);
    }

    public void SwitchSpritePlayWin(bool b)
    {
        if (b)
        {
            winTxt.color = Color.green;
            winTxt.gameObject.SetActive(true);
            winNameTxt.color = Color.green;
        }
        else
        {
            winTxt.color = Color.black;
            winNameTxt.color = Color.black;
        }
    }

    private IEnumerator winHighLight(int totalWin, string number)
    {
        yield return new WaitForSeconds(4f);
        ShowWinDialog();

    }

    public void ShowWinDialog()
    {
        winDialogJJ.SetWinData(totalBetWinChips, powerSpinValue);
        // Invoke finds the method by its name string, so renaming CloseWinDialog silently stops
        // the dialog from closing.
        Invoke("CloseWinDialog", 7);
    }

    public void CloseWinDialog()
    {
        winDialogJJ.EnableDialog(false);
    }

    /// <summary>
    /// For enabling or Disabling button on JOKER
    /// </summary>
    /// <param name="bttonType">Button type.</param>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case ButtonType.CLEAR:
                clearBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:
                doubleUpBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:
                rebetBtn.interactable = enable;
                break;
        }


    }

    /// <summary>
    /// Disable the text of wining label on joker
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Enables the score animation
    /// </summary>
    public void EnableScoreAnim()
    {
        gamePlayHis[0].GetComponent<Image>().enabled = false;
        gamePlayHis[0].GetComponent<Animator>().enabled = false;
        scoreCadAnim.SetActive(true);
    }


    /// <summary>
    /// Update the game play history.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="data">Data.</param>
    /// <param name="bonus">power mode set</param>
    public void UpdateGamePlayHistory(int index, string data, int bonus)
    {
        // Only two-character data is drawn; anything else leaves the slot as it was. index must be
        // within gamePlayHis, since only emptiness is checked.
        if (data.Length == 2)
        {
            int index1 = int.Parse(data.Substring(0, 1));
            int index2 = int.Parse(data.Substring(1, 1));

            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = CardValueI[index1];
                gamePlayHis[index].GetChild(1).GetComponent<Image>().sprite = CardSuiteI[index2];
                // Bonus values 0 and 1 hide the badge. A bonus of 2 shows powerValSprite[1].
                if (bonus != 1 && bonus != 0)
                {
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(2).GetComponent<Image>().sprite = 
						wheel.GetComponent<WheelJJ>().powerValSprite[bonus - 1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Updates the bets on Joker
    /// </summary>
    /// <param name="chips">placed chips.</param>
    public void UpdatePlayForChips(string chips)
    {
        txtInPlay.text = chips;
    }

    /// <summary>
    /// Updates the wons on the joker.
    /// </summary>
    /// <param name="chips">Chips.</param>
    public void UpdateWonChips(string chips)
    {
        winTxt.text = chips;       
    }

    /// <summary>
    /// Once the clear button on Joker button is pressed.
    /// </summary>
    public void ClearBtnPressed()
    {
        DisableInputFields();
        SendClearRequest();
    }

    /// <summary>
    /// Once the repeat button of joker is pressed
    /// </summary>
    public void RepeatBtnPressed()
    {
        SendRebetRequest(OnError);
    }

    /// <summary>
    /// Infos the button pressed of the Joker.
    /// </summary>
    public void InfoBtnPressed()
    {
        infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
    }

    /// <summary>
    /// Doubles the button pressed of the Joker.
    /// </summary>
    public void DoubleBtnPressed()
    {        
        SendDoubleRequest(OnError);       
    }

    /// <summary>
    /// Cancels the current tweens.
    /// </summary>
    public void CancelTweens()
    {
        wheel.GetComponent<WheelJJ>().CancelTweens();
    }



    /// <summary>
    /// Shows the power mode after spin.
    /// </summary>
    /// <param name="powerSpinMode">If set to <c>true</c> power spin mode.</param>
    /// <param name="powerSpinValue">Power spin value.</param>
    public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelJJ>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Shows the power mode when game is reset.
    /// </summary>
    /// <param name="powerSpinMode">If set to <c>true</c> power spin mode.</param>
    /// <param name="powerSpinValue">Power spin value.</param>
    public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelJJ>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Shows the power mode before spin after start.
    /// </summary>
    /// <param name="powerSpinMode">If set to <c>true</c> power spin mode.</param>
    /// <param name="powerSpinValue">Power spin value.</param>
    public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelJJ>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Scales the size of the wheel on spin.
    /// </summary>
    /// <param name="powerSpinMode">If set to <c>true</c> power spin mode.</param>
    /// <param name="powerSpinValue">Power spin value.</param>
    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelJJ>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Updates the status message on joker
    /// </summary>
    /// <param name="msg">Message.</param>
    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;   	
        ShowInstructionpanel();
    }

    /// <summary>
    /// Shows the instructionpanel.
    /// </summary>
    public void ShowInstructionpanel()
    {
        instructionPanel.gameObject.SetActive(true);
        // Invoke uses the method name, so renaming hideInstruction leaves the panel open. A new
        // message cancels the earlier hide, so each message shows its full 3 s.
        CancelInvoke("hideInstruction");
        Invoke("hideInstruction", 3);
    }
    /// <summary>
    /// Removes the instruction to joker which is set
    /// </summary>
    void hideInstruction()
    {
        instructionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Updates the room id label on the joker
    /// </summary>
    /// <param name="roomid">Roomid.</param>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            // The room id is split in the middle, with the extra character of an odd length going
            // to the second half. "12345" becomes "12JJ345", "7" becomes "7JJ", and an empty id
            // becomes "JJ".
            int mid = roomid.Length / 2; //get the middle of the String
            string[] parts = {
                roomid.Substring(0, mid),
                roomid.Substring(mid, roomid.Length - mid)
            };
            roomid = parts[0] + "JJ" + parts[1];
        }
        else
        {
            roomid = roomid + "JJ";
        }

        txtRoomID.text = roomid;
    }

    /// <summary>
    /// Updates the timer on the Joker.
    /// </summary>
    /// <param name="sec">Less value.</param>
    public void UpdateTimer(int sec)
    {
        // D2 pads to two digits, so 7 shows as "07". The ring always takes 90 seconds as the full
        // round.
        txtTimer.text = sec.ToString("D2");
        updateTimerImage(sec, 90);
    }

    /// <summary>
    /// Updates the timer image depends on every second.
    /// </summary>
    /// <param name="timer">Timer.</param>
    /// <param name="totalTime">Total time.</param>
    public void updateTimerImage(int timer, int totalTime)
    {
        // A float is used so the division below is not integer division. With int, any value below
        // totalTime would give 0 and the ring would stay full.
        float fillAmount = totalTime - timer;
        // The fill equals timer / totalTime. 45 of 90 gives 0.5, and 90 gives 1. Image.fillAmount
        // clamps values above 1.
        timerImg.fillAmount = 1 - (fillAmount / totalTime);
    }

    /// <summary>
    /// Updates the inplay chips.
    /// </summary>
    /// <param name="inp">Inp.</param>
    public void UpdateInPlayChips(int inp)
    {
        txtInPlay.text = System.Convert.ToString(inp);
    }

    /// <summary>
    /// Updates the message on the Joker.
    /// </summary>
    public void UpdateMsg()
    {
        // Only STOP_BETTING and COUNTDOWN change the message. Other states leave it as it was.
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
    /// Enables the blocker.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void EnableBlocker(bool enabled)
    {
        // ButtonBlocker2 may be unassigned. Unity's null test guards both branches.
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

    /// <summary>
    /// Updates the adjust point response.
    /// </summary>
    /// <param name="data">Data.</param>
    public void UpdateAdjustPointResponse(int data)
    {
        // There are three cases. If the balance covers the deduction, it is subtracted. If only
        // balance plus inPlay covers it, the bets are cleared first and then it is subtracted.
        // Otherwise the balance is left as it is and no message appears.
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance = GameController.Instance.balance - data;
        }
        else if (GameController.Instance.balance < data 
            && GameController.Instance.balance + inPlay >= data)
        { //while placing the bet
            // Example: balance 100, inPlay 50, deduction 120. During COUNTDOWN the clear refunds
            // 50 to give 150, which leaves 30. In other states the clear does nothing, and the
            // result is -20.
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            SendClearRequest();
            GameController.Instance.balance = GameController.Instance.balance - data;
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
    /// Updates the transfer point response.
    /// </summary>
    /// <param name="data">Data.</param>
    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance = GameController.Instance.balance + data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }
    #region SERVER_RESPONSE

    /// <summary>
    /// Once the current JOKER room is joined.
    /// </summary>
    /// <param name="balance">Balance.</param>
    /// <param name="inplay">Inplay.</param>
    /// <param name="roomID">Room I.</param>
    /// <param name="gameTime">Game time.</param>
    /// <param name="rules">Rules.</param>
    /// <param name="singleBetLimit">Single bet limit.</param>
    /// <param name="doubleBetLimit">Double bet limit.</param>
    /// <param name="tripleBetLimit">Triple bet limit.</param>
    /// <param name="powerSpinMode">If set to <c>true</c> power spin mode.</param>
    /// <param name="powerSpinValue">Power spin value.</param>
    /// <param name="spinHistory">Spin history.</param>
    /// <param name="gameStarted">If set to <c>true</c> game started.</param>
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime,
                                   string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
                                   bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted)
    {
        int i = 0;    

		
        this.gameTime = gameTime;
        spinHistoryDict.Clear();
        foreach (SpinHistory history in spinHistory)
        {
            string luckyNumber = history.luckyNo;
 
            // Keys are 0, 1, 2 … in list order, and ShowSpinHistory uses them as gamePlayHis
            // slots.
            spinHistoryDict.Add(i, history);
            // The first history entry places both wheels at that result without animation. Unlike
            // StartWheelRotation, the raw digits are passed here, not reduced modulo 3 and 4.
            if (i == 0)
            {
                Debug.Log(luckyNumber + " lucky");
                int xc = System.Convert.ToInt32(luckyNumber.Substring(0, 1));
                int yc = System.Convert.ToInt32(luckyNumber.Substring(1, 1));
                int zc = System.Convert.ToInt32(luckyNumber.Substring(0, 1));
                Debug.Log(xc + " " + yc + " " + zc);
                spinScriptCS0.temp = xc;
                spinScriptCS1.temp = yc;
                spinScriptCS0.startRotationImmediate(luckyNumber.Substring(0, 1), 1);
                spinScriptCS1.startRotationImmediate(luckyNumber.Substring(1, 1), 2);
            }
            i++;
        }

        ShowSpinHistory();

        // The same 5-second cutoff as StartCountdown. A player who joins with 5 seconds or less
        // left gets a blocked board at once.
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

        // GameController's balance is set only after UpdateBalance has already shown the value.
        GameController.Instance.balance = balance;
        if (balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }

        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }


    /// <summary>
    /// Updates the lucky number on joker
    /// </summary>
    /// <param name="luckyNumber">Lucky number.</param>
    /// <param name="hasWin">If set to <c>true</c> has win.</param>
    /// <param name="winAmount">Win amount.</param>
    /// <param name="TWA">Two win ammount.</param>
    /// <param name="spinHistory">Spin history.</param>
    /// <param name="bal">Bal.</param>
    /// <param name="gID">G I.</param>
    /// <param name="powerSpinM">If set to <c>true</c> power spin m.</param>
    /// <param name="powerSpinV">Power spin v.</param>
    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA,
                                    List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {         
        powerSpinValue = powerSpinV;
        powerSpinMode = powerSpinM;

        UpdateSpinHistory(spinHistory);

        // StopCoroutine needs the same enumerator object that was started, so it is kept in
        // waitForGame.
        if (waitForGame != null)
            StopCoroutine(waitForGame);
		

        // Only the latest result drives the spin, because any earlier WaitForGameOver was stopped
        // above.
        waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal);
        StartCoroutine(waitForGame);
    }

    /// <summary>
    /// Updates the check network response.
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// Updates the betting response.
    /// </summary>
    /// <param name="dt">Dt.</param>
    /// <param name="bal">Bal.</param>
    /// <param name="betInplay">Bet inplay.</param>
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {

        UIUpdate(dt);
        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Updates the double response.
    /// </summary>
    /// <param name="bal">Bal.</param>
    /// <param name="betInplay">Bet inplay.</param>
    /// <param name="seatsChipsDoubeArr">Seats chips doube arr.</param>
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            foreach (SFSObject betObj in seatsChipsDoubeArr)
            {
                // Each element holds a single key, the seat name, mapped to its new stake. Only
                // the first key is read.
                string[] kyes = betObj.GetKeys();
                string seat = kyes[0];
                int bet = betObj.GetInt(seat);
                UpdateChipsOnSeat(seat, bet);
                // Remove then Add acts as a replace. Add alone throws on a key that is already
                // present, and Remove on a missing key does nothing.
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
            }

        }
		
        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Updates the clear response from the server
    /// </summary>
    /// <param name="bal">Bal.</param>
    /// <param name="betInplay">Bet inplay.</param>
    public void UpdateClearResponse(int bal, int betInplay)
    {
        UpdateInPlayChips(betInplay);
        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        Clear();
    }

    /// <summary>
    /// Updates the stop response from the server
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
        
    }

    /// <summary>
    /// Updates the bonus response from the server
    /// </summary>
    /// <param name="powerMode">If set to <c>true</c> power mode.</param>
    /// <param name="powerValue">Power value.</param>
    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {

    }

    /// <summary>
    /// Updates the reset system after winning event done on server.
    /// </summary>
    /// <param name="roomID">Room I.</param>
    /// <param name="gameTime">Game time.</param>
    public void UpdateResetResponse(string roomID, int gameTime)
    {
        if (countdownTimerCo != null)
        {
            StopCoroutine(countdownTimerCo);
        }

        // Creating the enumerator does not run any of its body. The loop's first check sees the
        // gameState and gameTime set below, because StartCoroutine only runs at the end of this
        // method.
        countdownTimerCo = StartCountdown();

        UpdateBalance(GameController.Instance.balance);

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        // The state must be COUNTDOWN before SendClearRequest further down, because that method
        // does nothing in any other state. That clear is what empties groupBetDict and resets the
        // bet buttons for the new round.
        gameState = GameState.COUNTDOWN;
        // inPlay is zeroed before SendClearRequest below, so the clear adds nothing to the
        // balance. The balance was already set from the lucky response in WaitForGameOver.
        inPlay = 0;
        previousBet.Clear();
        previousGroupBet.Clear();


        if (FirstGame)
        {
            FirstGame = false;
        }
			
		
		
        // The finished round's bets are copied into previousBet and previousGroupBet before
        // seatBetDict is cleared below. Clearing before copying would leave Repeat with nothing to
        // place.
        if (seatBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> p in seatBetDict)
            {
                previousBet.Add(p.Key, p.Value);
            }
        }
		
        if (groupBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> p in groupBetDict)
            {
                previousGroupBet.Add(p.Key, p.Value);
            }
        }
        UpdateMsg();
        ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
        ClrAction();
        
        UIManager.Instance.UpdateRoomID(roomID);
        this.gameTime = gameTime;
        UpdateTimer(gameTime);
        // The new round's timing starts from here. The countdown coroutine is restarted at the end
        // of this method.
        GameController.Instance.lagProcessed = false;
        // This must stay after the copy into previousBet above.
        seatBetDict.Clear();        
        CloseWinDialog();
        UpdateInPlayChips(inPlay);
        SendClearRequest();

        // The enumerator created above is started here, after gameTime and the state have been
        // set.
        StopCoroutine(countdownTimerCo);
        StartCoroutine(countdownTimerCo);
    }

    /// <summary>
    /// Updates the history response.
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// Updates the bet saved response.
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateBetSavedResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// Updates the claim ticket response.
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateClaimTicketResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// Updates the auto claim response.
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// Updates the claim today ticket 
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    ///  Updates the not claimed
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {

    }
    /// <summary>
    /// Updates the delete response for the tickets
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdateDeleteResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// Updates the rebet response.
    /// </summary>
    /// <param name="seatsChipsArr">Seats chips arr.</param>
    /// <param name="bal">Bal.</param>
    /// <param name="betInplay">Bet inplay.</param>
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if (seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach (SFSObject betObj in seatsChipsArr)
            {
                string seat = betObj.GetText("seat");
                int bet = betObj.GetInt("bet");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
            }

        }
		
        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Updates the clear system response
    /// which clears once seat with wants to clear
    /// </summary>
    /// <param name="bal">Bal.</param>
    /// <param name="seatNo">Seat no.</param>
    /// <param name="lastBet">Last bet.</param>
    /// <param name="betInplay">Bet inplay.</param>
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        GameController.Instance.balance = bal;
		
        // A zero or negative lastBet means the seat is now empty. Its highlight is reset, and it
        // leaves seatBetDict below.
        if (lastBet <= 0)
        {
            revertUISelectionSystem(seatNo);
        }
		
        UpdateBalance(GameController.Instance.balance);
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
    /// Updates the bet array response.
    /// </summary>
    /// <param name="bets">Bets.</param>
    /// <param name="betInplay">Bet inplay.</param>
    /// <param name="bal">Bal.</param>
    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null && bets.Count > 0)
        {
            foreach (SFSObject betObj in bets)
            {
				
                int bet = betObj.GetInt("bet");
                string seat = betObj.GetText("seat");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
            }
			
        }
		
        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
        GroupBtnScript.RefreshInfoUI();
    }

    //==========================================================================================
    /// <summary>
    /// Updates the clear system response
    /// which clears once seat with wants to clear 
    /// </summary>
    /// <param name="undobets">Undobets.</param>
    /// <param name="bal">Bal.</param>
    /// <param name="betInplay">Bet inplay.</param>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {
            foreach (SFSObject undobetObj in undobets)
            {
								
                int bet = undobetObj.GetInt("bet");
                string seat = undobetObj.GetText("seat");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                // A stake of 0 from the server removes the seat, so seatBetDict only keeps seats
                // that still hold chips.
                if (bet > 0)
                    seatBetDict.Add(seat, bet);
            }

        }

        GameController.Instance.balance = bal;
        Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
        GroupBtnScript.RefreshInfoUI();

        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    /// <summary>
    /// Updates the random bet response.
    /// </summary>
    /// <param name="randomBets">Random bets.</param>
    /// <param name="bal">Bal.</param>
    /// <param name="betInplay">Bet inplay.</param>
    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        if (randomBets != null && randomBets.Count > 0)
        {
            
            foreach (SFSObject undobetObj in randomBets)
            {
								
                int bet = undobetObj.GetInt("bet");
                string seat = undobetObj.GetText("seat");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
            }

        }
		
        GameController.Instance.balance = bal;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Updates the pay slip response.
    /// </summary>
    /// <param name="cmd">Command.</param>
    /// <param name="obj">Object.</param>
    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
		
    }

    /// <summary>
    /// Updates the bet response.
    /// </summary>
    /// <param name="bal">Bal.</param>
    /// <param name="betInplay">Bet inplay.</param>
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
            // A zero in-play figure from the server means no stake was accepted, so the local bets
            // are cleared, whatever the state.
            SendClearRequest(true);
        }
    }

    /// <summary>
    /// Updates the stop betting response .once the bet is stopped
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        // DisableUI(false) switches to STOP_BETTING and raises the blocker without a new message.
        // It runs before the bets are sent, so the stakes cannot change while they are being sent.
        DisableUI(false);
        SendAllBetRequest();

    }

    /// <summary>
    /// Updates the bet not saved response.
    /// </summary>
    /// <param name="bal">Bal.</param>
    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        // The rejected bets are cleared whatever the state, also after betting stopped.
        SendClearRequest(true);
        UpdateBalance(bal);
    }

    #endregion
    /// <summary>
    /// Gameround countdown function
    /// </summary>
    /// <returns>The countdown.</returns>
    public IEnumerator StartCountdown()
    {
        // The loop ticks once a second. It ends when gameTime reaches 0, or when the state leaves
        // COUNTDOWN and STOP_BETTING; StopGame does the latter. Starting from 20, the last-chance
        // cue plays after 5 ticks, betting stops after 15, and the loop ends after 20.
        while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1f);
            UpdateGameTimer(1, false);
            UpdateTimer(gameTime);
            if (gameTime == 15)
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                UpdateStatusMsg(Constants.LAST_CHANCE);
            }
            // Only the state changes here. Every bet-changing request checks for COUNTDOWN, so
            // they stop working from 5 seconds on.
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
    /// updates the time period of game sending seconds
    /// </summary>
    /// <param name="seconds">Seconds.</param>
    /// <param name="hideTimer">If set to <c>true</c> hide timer.</param>
    public void UpdateGameTimer(int seconds, bool hideTimer)
    {
        lock (lock_)
        {
            // gameTime never goes below 0. The gameTimeR setter writes the field without taking
            // this lock.
            gameTime -= seconds;
            if (gameTime < 0) gameTime = 0;
        }
    }


    /// <summary>
    /// Sends the clear single bet request to the server for specific seat
    /// </summary>
    /// <param name="lastBet">Last bet.</param>
    /// <param name="seat">Seat.</param>
    /// <param name="Group">If set to <c>true</c> group.</param>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        ISFSObject dt = new SFSObject();
        dt.PutText("seatno", seat);
        dt.PutInt("lastbet", lastBet);
        dt.PutUtfString("cmd", "clrsb");
        // The balance and inPlay move by lastBet before the lastBet > 0 check, so a zero or
        // negative value still goes through here.
        GameController.Instance.balance = GameController.Instance.balance + lastBet;
        inPlay = inPlay - lastBet;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        if (lastBet > 0)
        {
            if (Group)
            {
                // With Group set, seat must already be a key of groupBetDict, or the indexer
                // throws KeyNotFoundException. Without it, the same applies to seatBetDict. A seat
                // at 30 undone by 10 is left at 20.
                int netChip = groupBetDict[seat];      
                Debug.Log(netChip + " netCHip" + seat + " " + groupBetDict[seat]);
                netChip = netChip - lastBet;
                groupBetDict[seat] = netChip;
                OnUndo(seat, netChip);
            }
            else
            {
                int netChip = seatBetDict[seat];
                netChip = netChip - lastBet;
                seatBetDict[seat] = netChip;
                OnUndo(seat, netChip);
            }


        }
    }

    /// <summary>
    /// Sends the group bet undo request i.e difference between the group undo and single undo is single undo 
    /// effects one slot whereas group undo effects
    /// </summary>
    /// <param name="betArray">Bet array.</param>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        ISFSObject dt = new SFSObject();
        dt.PutSFSArray("undobets", betArray);
        dt.PutUtfString("cmd", "clrmb");
        int amount = 0;
        int netChip = 0;
        if (betArray != null && betArray.Count > 0)
        {
            foreach (SFSObject undobetObj in betArray)
            {         
                                
                int bet = undobetObj.GetInt("bet");
                string seat = undobetObj.GetText("seat");
                amount += bet;
                // Every seat in betArray must already be in seatBetDict, or the indexer throws.
                netChip = seatBetDict[seat];
                netChip = netChip - bet;
                seatBetDict[seat] = netChip;
                OnUndo(seat, netChip); 
            }
        }
		
        GameController.Instance.balance = GameController.Instance.balance + amount;
        inPlay = inPlay - amount;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
        UpdateTotalBalanceGroup();
		
        if (inPlay <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    /// <summary>
    /// Sends the double request to server.
    /// </summary>
    /// <param name="onError">On error.</param>
    public void SendDoubleRequest(Action<Exception> onError)
    {        
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateDoubleBet();
                ISFSObject dt = new SFSObject();
                dt.PutUtfString("cmd", "double");
                int amountRequired = 0;
                List<string> ResbetSlots = new List<string>();
                // Seats are taken in dictionary enumeration order, single seats first and then
                // groups. A seat qualifies only while the running total of stakes, its own
                // included, fits the balance. With a balance of 50 and stakes of 20, 20 and 20 the
                // totals are 20, 40 and 60, so only the first two are doubled.
                foreach (KeyValuePair<string, int> p in seatBetDict)
                {
                    amountRequired += p.Value;
                    if (amountRequired <= GameController.Instance.balance)
                    {
                        ResbetSlots.Add(p.Key);
                    }
                }
                foreach (KeyValuePair<string, int> p in groupBetDict)
                {
                    amountRequired += p.Value;
                    if (amountRequired <= GameController.Instance.balance)
                    {
                        ResbetSlots.Add(p.Key);
                    }
                }
                Debug.Log("chipsRequired after: " + amountRequired);
                int totalChips = 0;
                bool triplerMaxReachedFlag = false;
                // Every seat is checked before any is doubled, so a seat over the limit leaves all unchanged.
                if (ResbetSlots.Exists(s => (seatBetDict.ContainsKey(s) ? seatBetDict[s] : groupBetDict[s]) * 2 > GameController.Instance.singleBetLimit))
                {
                    throw new MaxLimitReachedException();
                }
                foreach (string seat in ResbetSlots)
                {
                    bool maxReachedFlag = false;
					
                    int chipsRequired = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        chipsRequired = seatBetDict[seat];
                    }
                    else
                    {
                        chipsRequired = groupBetDict[seat];
                    }
					
                    // Doubling costs the old stake once more. A seat at 20 goes to 40, and
                    // totalChips grows by 20.
                    int doubledChips = chipsRequired * 2;
                    Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);
                    // A doubled stake over singleBetLimit was thrown above, before any seat changed;
                    // onError then shows the limit message. Group keys are tested against
                    // singleBetLimit too.
                    if (doubledChips > GameController.Instance.singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    if (!maxReachedFlag)
                    { 						
                        UpdateChipsOnSeat(seat, doubledChips);
                        // isGroupKey decides which dictionary receives the doubled value. Any key
                        // outside its seven names is written to seatBetDict.
                        if (isGroupKey(seat))
                            groupBetDict[seat] = doubledChips;
                        else
                            seatBetDict[seat] = doubledChips;
                        totalChips += chipsRequired;
                    }
                    else
                    {
                        triplerMaxReachedFlag = maxReachedFlag;
                    }
                }
                Debug.Log("chipsRequired: " + amountRequired + ", balance: " + GameController.Instance.balance);
                // amountRequired is the sum of every stake, not only the doubled ones. This
                // message therefore shows whenever at least one seat was left undoubled.
                if (amountRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (triplerMaxReachedFlag)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
                
                GameController.Instance.balance = GameController.Instance.balance - totalChips;
                inPlay = inPlay + totalChips;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
		
    }

    /// <summary>
    ///  Sends the bet seat requrest to server.
    /// </summary>
    /// <param name="seat">Seat.</param>
    /// <param name="onError">On error.</param>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int currentBet = curChip;
                // Validation runs before any state changes, so a rejected bet leaves the balance,
                // inPlay and the board untouched.
                ValidateSingleBet(currentBet, seat);
                inPlay += currentBet;
                GameController.Instance.balance -= currentBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                int totalBet = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    totalBet = seatBetDict[seat];
                }
                // The chip adds to the existing stake. A seat at 20 with a 10 chip goes to 30.
                totalBet += currentBet;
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
    /// Sends the bet seat requrest to server.
    /// </summary>
    /// <param name="seat">Seat.</param>
    /// <param name="currentBet">Current bet.</param>
    /// <param name="onError">On error.</param>
    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
                // This overload replaces the stake instead of adding to it. The old stake is
                // refunded and the new one charged, so moving a seat from 20 to 50 costs 30 net.
                if (seatBetDict.ContainsKey(seat))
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
    /// Sends the group bet request to server.
    /// </summary>
    /// <param name="seat">Seat.</param>
    /// <param name="GroupName">Group name.</param>
    /// <param name="onError">On error.</param>
    public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
    {         
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int currentBet = curChip;
                ValidateSingleBet(curChip, seat, true);
                inPlay += currentBet;
                GameController.Instance.balance -= currentBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                int totalBet = 0;
                if (groupBetDict.ContainsKey(seat))
                {
                    totalBet = groupBetDict[seat];
                }
                totalBet += currentBet;
                groupBetDict[seat] = totalBet;
                // The stake is stored under seat in groupBetDict, but it is drawn on the object
                // named GroupName.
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
    /// Sends the bet array request.
    /// </summary>
    /// <param name="section">Section.</param>
    /// <param name="row">If set to <c>true</c> row.</param>
    /// <param name="tab">Tab.</param>
    /// <param name="name">Name.</param>
    /// <param name="onError">On error.</param>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int amountRequired = 0;
                ISFSArray betsArray = new SFSArray();
                int currentBet = curChip;
                ValidateMultiBet(section, row, tab, name);
                GroupButtonJJ gBtn = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                gBtn.GroupbetCount = gBtn.GroupbetCount + 1;
                gBtn.chipValueHistory.Add(curChip);
				
                // Each linked cell gets one curChip, so the total charge is curChip times the
                // number of ConnectButtons. Three cells with a 10 chip cost 30.
                foreach (string connectedGroup in gBtn.ConnectButtons)
                {
                    ButtonJJ other = GameObject.Find(connectedGroup).GetComponent<ButtonJJ>();
                    other.groupBetCount = other.groupBetCount + 1;
                    other.parentName.Add(name);
                    other.lastbetGroup = row;
                    // The childBetValue slot comes from the cell name: its first digit for a row
                    // bet and its second digit for a column bet. Cell "21" counts in slot 2 for a
                    // row and in slot 1 for a column.
                    if (other.lastbetGroup)
                    {
                        GameObject.Find(other.parentName[other.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[System.Convert.ToInt32(other.name.Substring(0, 1))] = GameObject.Find(other.parentName[other.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[System.Convert.ToInt32(other.name.Substring(0, 1))] + 1;
						
                    }
                    else
                    {
                        GameObject.Find(other.parentName[other.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[System.Convert.ToInt32(other.name.Substring(1, 1))] = GameObject.Find(other.parentName[other.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[System.Convert.ToInt32(other.name.Substring(1, 1))] + 1;
                    }
					
                    currentBet = curChip;
                    if (seatBetDict.ContainsKey(connectedGroup))
                    {
                        currentBet += seatBetDict[connectedGroup];
                    }
                    UpdateChipsOnSeat(connectedGroup, currentBet);
					
                    seatBetDict[connectedGroup] = currentBet;

                    amountRequired = amountRequired + curChip;
                }
				
                GameController.Instance.balance = GameController.Instance.balance - amountRequired;
                inPlay = inPlay + amountRequired;
                UpdateBalance(GameController.Instance.balance);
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
    /// Sends all bets to server after game  is in stop bet state
    /// </summary>
    public void SendAllBetRequest()
    {
        // This method has no state check. It is called from UpdateStopBettingResponse once betting
        // has stopped, when every bet-changing request is refused.
        ISFSArray betsArray = new SFSArray();
        Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
      
        // Every single-seat stake is sent as group "GRP1" holding just that seat. Seat "37" with
        // 20 chips becomes group_id GRP1, seats [{seat: 37}], bet 20.
        foreach (KeyValuePair<string, int> p in seatBetDict)
        {
            ISFSObject dt = new SFSObject();
            ISFSObject groupDt = new SFSObject();
            ISFSArray holderArray = new SFSArray();
            groupDt.PutText("group_id", "GRP1");
            dt.PutText("seat", p.Key);
            holderArray.AddSFSObject(dt);
            groupDt.PutSFSArray("seats", holderArray);            
            groupDt.PutInt("bet", p.Value);
            betsArray.AddSFSObject(groupDt);
        }
        if (groupBetDict.Count > 0)
        {
            foreach (KeyValuePair<string, int> p in groupBetDict)
            {
                GroupButtonJJ gBtn = GameObject.Find(p.Key).GetComponent<GroupButtonJJ>();
                ISFSObject groupDt = new SFSObject();
                ISFSArray holderArray = new SFSArray();
                // The group id is "GRP" followed by the number of linked seats. A button linking
                // three seats sends "GRP3", those three seats and its groupBetDict stake. p.Key
                // must be the name of an object in the scene, or Find returns null.
                groupDt.PutText("group_id", "GRP" + gBtn.ConnectButtons.Length);
                foreach (string ConnectButton in gBtn.ConnectButtons)
                {
                    ISFSObject dt = new SFSObject();
                    dt.PutText("seat", ConnectButton);
                    holderArray.AddSFSObject(dt);
                    
                }
                groupDt.PutSFSArray("seats", holderArray);            
                groupDt.PutInt("bet", p.Value);
                betsArray.AddSFSObject(groupDt);
            }

        }	

        ISFSObject betRequest = new SFSObject();
        betRequest.PutSFSArray("bets", betsArray);
        betRequest.PutUtfString("cmd", "bet");
        SFSConnect.Instance.SendExtensionRequest("bet", betRequest);
    }
    /// <summary>
    /// Sends the random bet request to server(and not from normal bet)
    /// </summary>
    /// <param name="section">Section.</param>
    /// <param name="betArray">Bet array.</param>
    /// <param name="tripleBetTabIndex">Triple bet tab index.</param>
    /// <param name="prevRandBets">Previous rand bets.</param>
    /// <param name="prevBetSeatList">Previous bet seat list.</param>
    /// <param name="reqChips">Req chips.</param>
    /// <param name="prevBet">Previous bet.</param>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, 
                                     int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betArray.Count > 0)
            {
                // Earlier stakes in this section are taken off the board and out of seatBetDict
                // before the new picks are placed.
                foreach (string seat in prevBetSeatList)
                {
                    seatBetDict.Remove(seat);
                    UpdateChipsOnSeat(seat, 0);
				
                }
            }
            ISFSObject betRequest = new SFSObject();
            betRequest.PutSFSArray("bets", betArray);
            betRequest.PutInt("section", section);
            betRequest.PutInt("tab_index", tripleBetTabIndex);
            betRequest.PutUtfString("cmd", "randomBet");

            // The section's earlier stakes go back to the balance before the new ones are charged.
            // Refunding 30 and placing 40 lowers the balance by 10 in total.
            GameController.Instance.balance = GameController.Instance.balance + prevRandBets;
            inPlay = inPlay - prevRandBets;

            int amountRequired = 0;
            bool maxReachedFlag = false;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject undobetObj in betArray)
                {	
                    bool singleLimitReached = false;
                    int bet = undobetObj.GetInt("bet");
                    string seat = undobetObj.GetText("seat");
                    // The limit is chosen by the length of the seat name: one character uses
                    // singleBetLimit, two use doubleBetLimit, three use tripleBetLimit. Names of
                    // any other length get no limit check.
                    switch (seat.Length)
                    {
                        case 1:
                            if (bet > GameController.Instance.singleBetLimit)
                                singleLimitReached = true;
                            break;
                        case 2:
                            if (bet > GameController.Instance.doubleBetLimit)
                                singleLimitReached = true;
                            break;
                        case 3:
                            if (bet > GameController.Instance.tripleBetLimit)
                                singleLimitReached = true;
                            break;

                    }
                    // A seat over its limit is skipped: it is neither shown nor charged, and only
                    // the message below reports it.
                    if (!singleLimitReached)
                    {
                        seatBetDict[seat] = bet;
                        UpdateChipsOnSeat(seat, bet);
                        amountRequired = amountRequired + bet;
                    }
                    else
                    {
                        maxReachedFlag = singleLimitReached;
                    }
                }
            }
            GameController.Instance.balance = GameController.Instance.balance - amountRequired;
            inPlay = inPlay + amountRequired;
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);

            if (maxReachedFlag)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Sends the clear request to server.
    /// </summary>
    public void SendClearRequest(bool rejected = false)
    {
        if (gameState == GameState.COUNTDOWN || rejected)
        {         
            ISFSObject dt = new SFSObject();
            dt.PutUtfString("cmd", "clear");
            // Everything in play goes back to the balance in one step (a rejection's balance, from
            // the server, already holds it), and inPlay is zeroed. Clear then empties both
            // dictionaries and resets the buttons.
            GameController.Instance.balance = GameController.Instance.balance + (rejected ? 0 : inPlay);
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            UpdateBalance(GameController.Instance.balance);
            ClearGroupButtonValue();
            Clear();
        }
    }

    /// <summary>
    /// Sends the rebet request to server.
    /// </summary>
    /// <param name="onError">On error.</param>
    public void SendRebetRequest(Action<Exception> onError)
    {

        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int amountRequired = 0;
                int prevRebetVal = 0;
                List<string> resSeatList = new List<string>();
                List<string> resSeatList2 = new List<string>();
                ValidateRebet();
                
                foreach (KeyValuePair<string, int> p in seatBetDict)
                {
                    amountRequired = amountRequired + p.Value;
                    resSeatList.Add(p.Key);
                }
                // Current stakes are refunded and zeroed first, and only then is the previous
                // round's layout placed and charged. Current 40 and previous 30 move the balance
                // up by 10.
                foreach (string seat in resSeatList)
                {
                    seatBetDict[seat] = 0;
                    UpdateChipsOnSeat(seat, 0);
                }
                resSeatList2 = new List<string>();
                foreach (KeyValuePair<string, int> p in groupBetDict)
                {
					
                    amountRequired = amountRequired + p.Value;
                    resSeatList2.Add(p.Key);
                }
                foreach (string seat in resSeatList2)
                {
                    groupBetDict[seat] = 0;
                    UpdateChipsOnSeat(seat, 0);
                }
                GameController.Instance.balance = GameController.Instance.balance + amountRequired;
                inPlay = inPlay - amountRequired;

                seatBetDict.Clear();
                foreach (KeyValuePair<string, int> p in previousBet)
                {
                    int seatVal = p.Value;
                    string seatIndex = p.Key;
                    UpdateChipsOnSeat(seatIndex, seatVal);
                    seatBetDict[seatIndex] = seatVal;
                    prevRebetVal = prevRebetVal + seatVal;
                }

                foreach (KeyValuePair<string, int> p in previousGroupBet)
                {
					
                    int seatVal = p.Value;
                    string seatIndex = p.Key;
                    UpdateChipsOnSeat(seatIndex, seatVal);
                    groupBetDict[seatIndex] = seatVal;
                    prevRebetVal = prevRebetVal + seatVal;
                }
                GameController.Instance.balance = GameController.Instance.balance - prevRebetVal;
                inPlay = inPlay + prevRebetVal;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                // Repeat stays disabled until the next reset copies a new previousBet.
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Validates the single bet request
    /// </summary>
    /// <param name="bet">Bet.</param>
    /// <param name="seat">Seat.</param>
    /// <param name="groupB">If set to <c>true</c> group b.</param>
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {
        // The balance test uses only the new chips, while the limit test adds what the seat (or
        // the group, for a group bet) already holds. With singleBetLimit 100, a seat at 90 and a
        // chip of 20, the total 110 throws MaxLimitReachedException.
        int amountRequired = bet;
        if (amountRequired > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        if ((groupB ? groupBetDict : seatBetDict).ContainsKey(seat))
        {
            amountRequired = amountRequired + (groupB ? groupBetDict : seatBetDict)[seat];
        }
		
        if (amountRequired > GameController.Instance.singleBetLimit)
        {
            throw new MaxLimitReachedException();
        }
    }
    /// <summary>
    /// Validates the O/E bet.
    /// </summary>
    /// <param name="section">Section.</param>
    /// <param name="row">If set to <c>true</c> row.</param>
    /// <param name="tab">Tab.</param>
    /// <param name="name">Name.</param>
    private void ValidateOEBet(int section, bool row, int tab, string name)
    {
        int amountRequired = curChip * 5;
        if (amountRequired > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        List<string> seatToBet = new List<string>();
        seatToBet.Clear();
        for (int i = 0; i < 10; i++)
        {
            string name2 = null;
            if (name == "E")
            {
                name2 = i + "";
                seatToBet.Add(name2);
            }
            else
            {
                name2 = i + "";
                seatToBet.Add(name2);
            }
			
        }
		
        foreach (string seat in seatToBet)
        {
            int curBet = curChip;
			
            try
            {
                ValidateSingleBet(curBet, seat);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
			
			
        }
		
    }
    /// <summary>
    /// Validates the multi bet.
    /// </summary>
    /// <param name="section">Section.</param>
    /// <param name="row">If set to <c>true</c> row.</param>
    /// <param name="tab">Tab.</param>
    /// <param name="name">Name.</param>
    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {
        int amountRequired = curChip * 10;
        string seat = null;
        if (row)
        {
            for (int index = 0; index < 3; index++)
            {
                amountRequired = curChip * 3;
                if (amountRequired > GameController.Instance.balance)
                {
                    throw new NotEnoughCoinsException();
                }
				
                // Row seats are index then tab, with index 0 to 2. Tab 2 checks "02", "12" and
                // "22".
                seat = index + string.Empty + tab;
				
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
        {
            for (int index = 0; index < 4; index++)
            {
                amountRequired = curChip * 4;
                if (amountRequired > GameController.Instance.balance)
                {
                    throw new NotEnoughCoinsException();
                }
                // Column seats are tab then index, with index 0 to 3. Tab 1 checks "10", "11",
                // "12" and "13".
                seat = tab + string.Empty + index;
				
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
    /// Validates the rand bet.
    /// </summary>
    /// <param name="section">Section.</param>
    /// <param name="randBetChip">Rand bet chip.</param>
    public void ValidateRandBet(int section, int randBetChip)
    {

        List<string> seatList = null;
        List<string> rndBetList = new List<string>();
        int minRangeValueTab = 0;
        int maxRangeValueTab = 0;
        if (section == 1)
        {
            minRangeValueTab = 0;
            maxRangeValueTab = GameController.Instance.section1Slots.Count;
            seatList = new List<string>(GameController.Instance.section1Slots);
        }
        else if (section == 2)
        {
            minRangeValueTab = 0;
            maxRangeValueTab = GameController.Instance.section2Slots.Count;
            seatList = new List<string>(GameController.Instance.section2Slots);
        }
        else if (section == 3)
        {
            minRangeValueTab = (GameController.Instance.tripleBetTabIndex) * 100;
            maxRangeValueTab = (GameController.Instance.tripleBetTabIndex + 1) * 100;
            seatList = new List<string>();

            for (int i = minRangeValueTab; i < maxRangeValueTab; i++)
            {
                seatList.Add(GameController.Instance.section3Slots[i].ToString());
            }
        }
        else if (section == 4)
        {
            minRangeValueTab = 0;
            maxRangeValueTab = GameController.Instance.section4Slots.Count;
            seatList = new List<string>(GameController.Instance.section4Slots);
        }
        else if (section == 5)
        {
            minRangeValueTab = 0;
            maxRangeValueTab = GameController.Instance.section5Slots.Count;
            seatList = new List<string>(GameController.Instance.section5Slots);
        }
        else if (section == 6)
        {
            minRangeValueTab = 0;
            maxRangeValueTab = GameController.Instance.section6Slots.Count;
            seatList = new List<string>(GameController.Instance.section6Slots);
        }
		 
        int prevBet = 0;
        foreach (string seat in seatList)
        {
            if (seatBetDict.ContainsKey(seat))
            {
                prevBet += seatBetDict[seat];
            }
        }

        // Every pick costs the same curChip, so which seats are drawn does not change the outcome.
        // Only the number of picks that fit balance plus prevBet matters.
        for (int i = 0; i < randBetChip; i++)
        {
            int randomSeat = UnityEngine.Random.Range(0, seatList.Count);
            string s = seatList[randomSeat];
            rndBetList.Add(s);
            seatList.Remove(s);
        }

        int actualBetChips = 0;
        int count = 0;
        ISFSArray betArray = new SFSArray();
        foreach (string seat in rndBetList)
        {
				
            actualBetChips = actualBetChips + curChip;
			
            if (actualBetChips <= (GameController.Instance.balance + prevBet))
            {
                count++;
            }           
			
        }
        // This throws only when not even one curChip fits. With balance 5, no earlier stakes in
        // the section and curChip 10, it throws.
        if (count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Validates the double bet.
    /// </summary>
    /// <exception cref="NotEnoughCoinsException">Not enough coins exception.</exception>
    public void ValidateDoubleBet()
    {
        // With non-negative stakes the running total only grows. This throws exactly when there
        // are no bets at all, or when the first stake enumerated already exceeds the balance. With
        // a balance of 15 and stakes 20 and 5, the totals are 20 and 25, so it throws.
        int amountRequired = 0;
        List<string> resbets = new List<string>();
        foreach (KeyValuePair<string, int> p in seatBetDict)
        {
            amountRequired += p.Value;
            if (amountRequired <= GameController.Instance.balance)
            {
                resbets.Add(p.Key);
            }
        }
        foreach (KeyValuePair<string, int> p in groupBetDict)
        {
            amountRequired += p.Value;
            if (amountRequired <= GameController.Instance.balance)
            {
                resbets.Add(p.Key);
            }
        }
        if (resbets.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Validates the rebet.
    /// </summary>
    /// <exception cref="NotEnoughCoinsException">Not enough coins exception.</exception>
    public void ValidateRebet()
    {
        int amountRequired = 0;
        foreach (KeyValuePair<string, int> p in seatBetDict)
        {
            amountRequired += p.Value;
        }
        int prevRebetVal = 0;
        foreach (KeyValuePair<string, int> p in previousBet)
        {
            prevRebetVal += p.Value;
        }        
        foreach (KeyValuePair<string, int> p in groupBetDict)
        {
            amountRequired += p.Value;
        }

        foreach (KeyValuePair<string, int> p in previousGroupBet)
        {
            prevRebetVal = prevRebetVal + p.Value;
        }
        // The previous round's total is compared with the balance plus the current stakes, which
        // SendRebetRequest refunds first.
        if (prevRebetVal > GameController.Instance.balance + amountRequired)
        {
            throw new NotEnoughCoinsException();
        }
    }
    /// <summary>
    /// Disable UI.
    /// </summary>
    /// <param name="notification">If set to <c>true</c> notification.</param>
    private void DisableUI(bool notification = true)
    {
        DisableInputFields();
        gameState = GameState.STOP_BETTING;
        // With notification the STOP_BETTING message is shown, which also raises the blocker.
        // Without it, only the blocker is raised.
        if (notification)
            UpdateMsg();
        else
            EnableBlocker(true);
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
    /// Updates the spin history.
    /// </summary>
    /// <param name="dt">Dt.</param>
    private void UpdateSpinHistory(List<SpinHistory> dt)
    {
		
        spinHistoryDict.Clear();
        int i = 0;
        foreach (SpinHistory spinHistory in dt)
        {
            spinHistoryDict.Add(i, spinHistory);
            i++;
        }
		
    }

    /// <summary>
    ///  Shows the spin history.
    /// </summary>
    public void ShowSpinHistory()
    {
        string luckyNumber = string.Empty;
        foreach (KeyValuePair<int, SpinHistory> p in spinHistoryDict)
        {
            luckyNumber = p.Value.luckyNo;
            int bonus = p.Value.bonusSpin;
            UpdateGamePlayHistory(p.Key, luckyNumber, bonus);
        }
    }

    /// <summary>
    /// Determines whether this instance is group key the specified key.
    /// </summary>
    /// <returns><c>true</c> if this instance is group key the specified key; otherwise, <c>false</c>.</returns>
    /// <param name="key">Key.</param>
    private bool isGroupKey(string key)
    {
        bool status = false;
        // Exactly these seven names count as group keys, and comparison is case-sensitive.
        if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" 
            || key == "AD" || key == "AC" || key == "AS")
        {
            status = true;
        }
        else
        {
            status = false;
        }
        return status;
    }

    /// <summary>
    /// Clears the game.
    /// </summary>
    public void ClearGame()
    {        
        // The history is cleared first, then the bets, and then curChip is restored to the default
        // chip.
        ClearHistory();
        Clear();
        Reset();
    }
    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void Clear()
    {
        seatBetDict.Clear();
        groupBetDict.Clear();
        ClrAction();
    }
    /// <summary>
    /// Clears action pressed.
    /// </summary>
    public void ClrAction()
    { 
        int amount = 0;
        foreach (ButtonJJ betButton in betButtons)
        {
            betButton.clear();
            // Only seatBetDict counts toward amount, and Clear or Double is only ever disabled
            // here, never enabled. After Clear has emptied the dictionaries, amount is 0.
            if (seatBetDict.ContainsKey(betButton.seat))
            {
                amount += seatBetDict[betButton.seat];
            }
        }
        foreach (GroupButtonJJ GrpBTN in grpBetButtons)
        {
            GrpBTN.clear();
            if (seatBetDict.ContainsKey(GrpBTN.seat))
            {
                amount += seatBetDict[GrpBTN.seat];
            }
        }
        // Repeat is offered whenever the last finished round left any single or group bets.
        if (previousBet.Count > 0 || previousGroupBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }
        else
        {
            EnablePlayButton(ButtonType.REPEAT, false);
        }
        if(amount<=0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
        EnablePlayButton(ButtonType.INFO, true);
    }
    

    /// <summary>
    /// Disables the play button.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void DisablePlay(bool enable)
    {
		
        foreach (ButtonJJ betButton in betButtons)
        {
            betButton.clearPlay(enable);
        }

        foreach (GroupButtonJJ GrpBTN in grpBetButtons)
        {
           
            GrpBTN.clearPlay(enable);
            
        }
    }

    /// <summary>
    /// Waits for game over.
    /// </summary>
    /// <returns>The for game over.</returns>
    /// <param name="lucky">Lucky.</param>
    /// <param name="winAmount">Win amount.</param>
    /// <param name="singleW">Single w.</param>
    /// <param name="doubleW">Double w.</param>
    /// <param name="tripleW">Triple w.</param>
    /// <param name="hasWin">If set to <c>true</c> has win.</param>
    /// <param name="bal">Bal.</param>
    private IEnumerator WaitForGameOver(string lucky, int winAmount, int singleW, int doubleW, int tripleW, bool hasWin, int bal)
    {
		
        // This polls once per frame, so a result that arrives before the countdown ends waits
        // until gameTime reaches 0.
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
            winTxt.text = string.Empty;
        }

        // The server balance is applied before the spin starts. A later reset reuses this value.
        GameController.Instance.balance = bal;
        ResetHighlight();		
        StartWheelRotation(lucky, winAmount, singleW, doubleW, tripleW);
    }
    /// <summary>
    /// Updates the winning system on the Joker  
    /// </summary>
    /// <param name="win">Win.</param>
    private IEnumerator updateWin(int win)
    {
        Debug.Log(win + " win");
        winTxt.text = string.Empty;
        // The won amount stays blank for 11 seconds before it is shown.
        yield return new WaitForSeconds(11f);
        winTxt.text = win.ToString();
    }

    /// <summary>
    /// Gens the random bet.
    /// </summary>
    /// <returns>The random bet.</returns>
    /// <param name="section">Section.</param>
    /// <param name="chip">Chip.</param>
    /// <param name="onError">On error.</param>
    public Galnevio.RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
		
        int amountRequired = 0;
        ISFSArray betArray = new SFSArray();
        int prevBet = 0;
        try
        {
            ValidateRandBet(section, chip);
            List<string> seatList = null;
            List<string> rndBetList = new List<string>();
            int minRangeValueTab = 0;
            int maxRangeValueTab = 0;
            // Only sections 1 to 6 are handled. Any other value leaves seatList null, and the
            // foreach below throws.
            if (section == 1)
            {
                minRangeValueTab = 0;
                maxRangeValueTab = GameController.Instance.section1Slots.Count;
                seatList = new List<string>(GameController.Instance.section1Slots);
            }
            else if (section == 2)
            {
                minRangeValueTab = 0;
                maxRangeValueTab = GameController.Instance.section2Slots.Count;
                seatList = new List<string>(GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                // Section 3 uses a window of 100 slots chosen by the tab. tripleBetTabIndex 2
                // reads section3Slots[200] to [299].
                minRangeValueTab = (GameController.Instance.tripleBetTabIndex) * 100;
                maxRangeValueTab = (GameController.Instance.tripleBetTabIndex + 1) * 100;
                seatList = new List<string>();

                for (int i = minRangeValueTab; i < maxRangeValueTab; i++)
                {
                    seatList.Add(GameController.Instance.section3Slots[i].ToString());
                }
                
            }
            else if (section == 4)
            {
                minRangeValueTab = 0;
                maxRangeValueTab = GameController.Instance.section4Slots.Count;
                seatList = new List<string>(GameController.Instance.section4Slots);
            }
            else if (section == 5)
            {
                minRangeValueTab = 0;
                maxRangeValueTab = GameController.Instance.section5Slots.Count;
                seatList = new List<string>(GameController.Instance.section5Slots);
            }
            else if (section == 6)
            {
                minRangeValueTab = 0;
                maxRangeValueTab = GameController.Instance.section6Slots.Count;
                seatList = new List<string>(GameController.Instance.section6Slots);
            }
                List<string> prevBetSeatList = new List<string>();
                foreach (string seat in seatList)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBet = prevBet + seatBetDict[seat];
                        prevBetSeatList.Add(seat);
                    }
                }

                // Seats are drawn without repetition, since each pick is removed from seatList.
                // chip must not exceed the number of slots in the section; otherwise the list runs
                // empty, indexing it throws, and the exception goes to onError.
                for (int i = 0; i < chip; i++)
                {
                    int randomSeat = UnityEngine.Random.Range(0, seatList.Count);
                    string s = seatList[randomSeat];
                    rndBetList.Add(s);
                    seatList.Remove(s);
                }
         
                // Each drawn seat gets curChip while the running cost fits the balance plus the
                // section's current stakes, which SendRandomBetRequest refunds. With balance 30,
                // prevBet 10, curChip 10 and chip 6, four seats fit (40 ≤ 40) and amountRequired
                // ends at 60.
                foreach (string seat in rndBetList)
                {
                    amountRequired = amountRequired + curChip;
                    if (amountRequired <= (GameController.Instance.balance + prevBet))
                    {
                        ISFSObject s = new SFSObject();
                        s.PutText("seat", seat);
                        s.PutInt("bet", curChip);
                        betArray.AddSFSObject(s);                        
                       
                    }
                }
                
                // prevBet is passed as prevRandBets. The section's earlier stakes are refunded
                // there before the new picks are charged.
                SendRandomBetRequest(section, betArray, GameController.Instance.tripleBetTabIndex, prevBet, 
                                     prevBetSeatList, amountRequired, prevBet);

				
        }
        catch (Exception e)
        {                
            onError(e);
        }
        // The balance here already holds SendRandomBetRequest's charge, so FULL is read from the
        // seats sent: all chip of them. One seat that did not fit makes the result PARTIAL, and
        // NONE is returned if none fit or an exception was caught before any was sent.
        if (betArray.Count > 0 && betArray.Count == chip)
        {
            return Galnevio.RandomBet.FULL;
        }
        else
        {
            if (betArray.Count > 0)
            {
                return Galnevio.RandomBet.PARTIAL;
            }
            else
            {
                return Galnevio.RandomBet.NONE;
            }
        }
    }
   
    /// <summary>
    /// Revert the UI Selection system UI sets back to normal state(used to highlight selected areas)
    /// </summary>
    /// <param name="seatNo">Seat no.</param>
    private void revertUISelectionSystem(string seatNo)
    {
        if (GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup temp = GameObject.Find(seatNo).GetComponent<UISetup>();
            temp.clear();
        }
        else
        {
            int index = 0;
            // Names "50" through "900" map to notResBtns slots 0 to 9. Any other name falls back
            // to slot 0. GameObject.Find(seatNo) above must find the object, or the call throws.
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
			
            UISetup uisetup = GameController.Instance.notResBtns[index].GetComponent<UISetup>();
            uisetup.clear();
        }
    }

    /// <summary>
    /// On Undos the specified seat no and chip.
    /// </summary>
    /// <param name="seatNo">Seat no.</param>
    /// <param name="chip">Chip.</param>
    private void OnUndo(string seatNo, int chip)
    {
        // Same name lookup as UpdateChipsOnSeat. An object with neither component is skipped
        // without error.
        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
        {
            ButtonJJ button = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
            button.OnUndo(chip);
        }
        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
        {
            GroupButtonJJ groupButton = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
            groupButton.OnUndo(chip);			
        }
    }

    /// <summary>
    /// Updates the chips on seat.
    /// </summary>
    /// <param name="seatNo">Seat no.</param>
    /// <param name="chip">Chip.</param>
    public void UpdateChipsOnSeat(string seatNo, int chip)
    {
        EnableWinLabel(false);
        SwitchSpritePlayWin(false);
        // Seat names must equal object names in the scene, since GameObject.Find returns null for
        // an unknown name and the call on it throws. Every chip change hides the win label from
        // the last round.
        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
        {
            ButtonJJ button = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
            button.valueUpdates(chip, false);   
        }      
        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
        {
            GroupButtonJJ groupButton = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
            groupButton.valueUpdates(chip, false);
        }

        UpdateTotalBalanceGroup();
    }

    /// <summary>
    /// Handles the history.
    /// </summary>
    /// <param name="dt">Dt.</param>
    private void HandleHistory(ISFSObject dt)
    {
    }
    /// <summary>
    /// Us the UI update.
    /// </summary>
    /// <param name="dt">Dt.</param>
    public void UIUpdate(ISFSObject dt)
    {
        int bet = dt.GetInt("bet");
        int section = dt.GetInt("section");
        string seatNo = dt.GetText("seatno");
        Galnevio.GameController.Instance.balance = dt.GetInt("balance");
		
        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(dt.GetInt("inplay"));
        seatBetDict[seatNo] = bet;
        
        int id = seatNo.Length;
        // Three-character seats live on tab panels under "RightPanel". The tab is the first digit,
        // so "345" goes to tab 3, path "InnerFrame/345".
        if (id == 3)
        {
            string floorSeat = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100f);
            int tabIndex = Convert.ToInt32(seatNo.Substring(0, 1));
            tripleNumberPanelSwitch p = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
            GameObject tabGO = p.GetTabById(tabIndex);
            UISetup uisetup = tabGO.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
            uisetup.valueUpdates(bet, false);

        }
        else
        {
            if (GameObject.Find(seatNo).GetComponent<UISetup>())
            {
                UISetup uisetup = GameObject.Find(seatNo).GetComponent<UISetup>();
                uisetup.valueUpdates(bet, false);
            }
        }
    }

    /// <summary>
    /// Starts the wheel rotation animation
    /// </summary>
    /// <param name="luckyNo">Lucky no.</param>
    /// <param name="totalWon">Total won.</param>
    /// <param name="single">Single.</param>
    /// <param name="doubleW">Double w.</param>
    /// <param name="triple">Triple.</param>
    public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
    {
		//cancel current tweens
        CancelTweens();

        Debug.Log(luckyNo + " : lucky number");
				
        string temp = luckyNo.Substring(0, 1);
		
        Debug.Log("c1:" + temp);
        int outerIndex = int.Parse(temp);
        temp = luckyNo.Substring(1, 1);
        int middleIndex = int.Parse(temp);

        AudioManager.Instance.wheelSpinSound.Play();
        UpdateResult(string.Empty);

        // The outer wheel receives the first digit modulo 3: 0, 3, 6 and 9 map to 0; 1, 4 and 7
        // map to 1; 2, 5 and 8 map to 2. For "74" the outer index is 1.
        switch (outerIndex)
        {
            case 0:
            case 3:
            case 6:
            case 9:
                outerIndex = 0;
                break;
            case 1:
            case 4:
            case 7:
                outerIndex = 1;
                break;
            case 2:
            case 5:
            case 8:
                outerIndex = 2;
                break;

        }

        // The middle wheel receives the second digit modulo 4: 0, 4 and 8 give 0; 1, 5 and 9 give
        // 1; 2 and 6 give 2; 3 and 7 give 3. For "74" the middle index is 0.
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
        // temp gets the raw digits, while startRotation below gets the reduced indexes computed
        // above.
        spinScriptCS0.temp = System.Convert.ToInt32(luckyNo.Substring(0, 1));
        spinScriptCS1.temp = System.Convert.ToInt32(luckyNo.Substring(1, 1));
        spinScriptCS0.startRotation(outerIndex.ToString(), 1);
        spinScriptCS1.startRotation(middleIndex.ToString(), 2);
        if (GameController.Instance.playerBonus)
        {
            wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
        }
        else
        {
            wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("idle");
        }
        StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
    }

    /// <summary>
    /// Highlight the wining number
    /// </summary>
    /// <returns>The highlight.</returns>
    /// <param name="outer">Outer.</param>
    /// <param name="mid">Mid.</param>
    /// <param name="inner">Inner.</param>
    /// <param name="totalWon">Total won.</param>
    /// <param name="single">Single.</param>
    /// <param name="doubleW">Double w.</param>
    /// <param name="triple">Triple.</param>
    private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
        // Timeline from the spin start: the highlight shows at 5 s, with the result cards
        // scheduled for 8 s. Power mode is scaled at 6 s. The frame, seat animation and history
        // appear at 8 s.
        yield return new WaitForSeconds(5);
        highlight.SetActive(true);
        // mid and inner are empty strings from StartWheelRotation, so the full luckyNo is passed
        // on.
        ShowResultTxt(outer + mid, totalWon);
        wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
        yield return new WaitForSeconds(1);

        ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
        if (totalWon > 0)
        {
            SwitchSpritePlayWin(true);
        }
        yield return new WaitForSeconds(2);
        Result.gameObject.SetActive(true);
        highlight.GetComponent<HighLightJJ>().frame.SetActive(true);        
        highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();

        HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

        // Coins are thrown only for a total win of 900 or more.
        if (totalWon >= 900)
        {
            wheel.GetComponent<WheelJJ>().ThrowCoins();
        }

        EnableWinLabel(true);

        ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);

        ShowSpinHistory();
    }
    /// <summary>
    /// Shows the result text.
    /// </summary>
    /// <param name="number">Number.</param>
    /// <param name="totalWin">Total win.</param>
    private void ShowResultTxt(string number, int totalWin)
    {
        StartCoroutine(resJJ(number));		
    }
    /// <summary>
    /// Result animation is displayed
    /// </summary>
    /// <param name="number">Number.</param>
    private IEnumerator resJJ(string number)
    {
        yield return new WaitForSeconds(3);
        UpdateResult(number);
    }
    /// <summary>
    /// Clears the paytable history.
    /// </summary>
    public void ClearHistory()
    {
        for (int i = 0; i < 10; i++)
        {
            UpdateGamePlayHistory(i, string.Empty, 1);
        }
        spinHistoryDict.Clear();
    }
    /// <summary>
    /// Stops the game.
    /// </summary>
    public void StopGame()
    { 
        AudioManager.Instance.Mute(true);
        // STOP_COUNTDOWN ends the countdown loop at its next check and makes every bet-changing
        // request do nothing.
        gameState = GameState.STOP_COUNTDOWN;
    }

    /// <summary>
    /// On Information item of top of Joker is clicked.
    /// </summary>
    /// <param name="historyItem">The clicked history item.</param>
    public void GameHistoryItemClicked(string historyItem)
    {
        infoPanel.GetComponent<InfoPanel>().GHClicked(historyItem);
    }

    /// <summary>
    /// Reset this dat instance.
    /// </summary>
    public void Reset()
    {
        // selectedChip[0] holds the default chip value.
        if (selectedChip != null)
            curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }

}
