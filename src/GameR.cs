/*
 * Drives one roulette table on the client. The player's stakes are kept per single seat in
 * seatBetDict and per group in groupBetDict, and GameController.Instance.balance and inPlay are
 * charged or refunded as chips are placed, doubled, repeated, drawn at random or cleared. A server
 * reply to UpdateInitResponse or UpdateResetResponse starts the StartCountdown coroutine, which
 * ticks gameTime down once a second, closes betting at ten seconds and ends the round at zero.
 * When the server's stop-betting reply arrives, SendAllBetRequest packs every stake into one bet
 * request, and the other Update...Response methods write the server's stakes and balance back over
 * the local ones. The lucky-number reply waits in WaitForGameOver until gameTime reaches zero,
 * then spins the wheel and runs the Res and Highlight coroutines, which reveal the number, mark it
 * on the table, and show the win and the history.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameR : MonoBehaviour, GameCentre
{
    #region PUBLIC_VARIABLES

    /// <summary>
    /// Held by UpdateGameTimer while it decrements and clamps gameTime; the other writers of
    /// gameTime do not take it.
    /// </summary>
    private readonly object lock_ = new object();
    /// <summary>
    /// Round phase. COUNTDOWN is the only phase in which bets, doubles, repeats and random bets are
    /// accepted. StartCountdown keeps running through COUNTDOWN and STOP_BETTING and ends on
    /// STOP_COUNTDOWN.
    /// </summary>
    private GameState gameState;
    /// <summary>
    /// Seconds left in the round. StartCountdown takes one off per second through UpdateGameTimer,
    /// never going below zero, and WaitForGameOver holds the spin until it reaches zero.
    /// </summary>
    private int gameTime;

    /// <summary>
    /// Value of the chip now selected. Each single or group bet adds this many chips to the stake,
    /// and Reset returns it to the first chip in selectedChip.
    /// </summary>
    [HideInInspector] public int curChip { get; set; }
    /// <summary>
    /// Chips staked this round as tracked on the client. Placing a chip charges the balance and
    /// adds the same amount here; the server's in-play figures in the Update...Response methods are
    /// only displayed and do not change this field.
    /// </summary>
    public int inPlay { get; set; }

    public int gameTimeR
    {
        set => gameTime = value;
        get => gameTime;
    }
    /// <summary>
    /// True only while the round is in COUNTDOWN, the phase in which stakes can change.
    /// </summary>
    public bool bettingOpen { get { return gameState == GameState.COUNTDOWN; } }


    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    /// <summary>
    /// Last spin results, keyed 0, 1, 2 and so on in the order the server listed them.
    /// ShowSpinHistory writes each entry into the gamePlayHis slot with the same index.
    /// </summary>
    private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

    /// <summary>
    /// Indexed by powerSpinValue - 1, so a power-spin value of 1 shows the first sprite.
    /// </summary>
    public Sprite[] powerSpinImages;

    public Image powerspinImage;
    /// <summary>
    /// One sprite per result, indexed by the wheel number with 37 standing for 00, so it needs at
    /// least 38 entries.
    /// </summary>
    public Sprite[] winImages;
    public Sprite[] selectChipsSprites;


    /// <summary>
    /// Its parent is the result tray that GetWinImageTray returns and that Res and DisableUI slide
    /// up and down.
    /// </summary>
    public Image winNumberI;

    public Text version;

    [Header("Bet Button Container")]
    public Transform buttonContainer;

    public Transform leftButtonContainer;
    public Transform midButtonContainer;
    public Transform rightButtonContainer;

    /// <summary>
    /// Returns null when the Result text is not assigned or has been destroyed, using Unity's
    /// object truth test.
    /// </summary>
    public Transform GetResult()
    {
        Transform resultTransform;
        if (Result)
        {
            resultTransform = Result.transform;
        }
        else
        {
            resultTransform = null;
        }

        return resultTransform;
    }


    #endregion

    #region ROULETTE_VARIABLE DECLARATIONS

    /// <summary>
    /// Indexed by wheel number, with index 37 for 00, because Res places the win marker on
    /// BetButtons[number]. Every element must carry a BetButton component, since DisableInputFields
    /// and Clear read it.
    /// </summary>
    public Button[] BetButtons;
    public GameObject[] selectedChip;
    public GameObject betChipPrefab;

    // ui var
    public Text txtRoomID;
    public Text TimerTxt;

    public Text txtMsg;
    public Text txtInPlay;
    public Text Result;
    public Text balanceTxt;
    public Text splitIndicator;
    public bool startG { get; set; }

    /// <summary>
    /// Kept so UpdateResetResponse can stop the running countdown before starting a fresh one.
    /// </summary>
    private IEnumerator countdownTimerCo;
    /// <summary>
    /// Kept so a newer lucky-number reply can stop a wait that has not yet spun the wheel.
    /// </summary>
    private IEnumerator waitForGame;

    /// <summary>
    /// Current-round stake per single seat key. The value is the total number of chips on that
    /// seat, not the last chip added.
    /// </summary>
    public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
    /// <summary>
    /// Current-round stake per group, keyed by the name of the group's scene object.
    /// SendAllBetRequest finds the group object by this key.
    /// </summary>
    public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
    /// <summary>
    /// Stakes of the round before, copied from seatBetDict at each reset and replayed by
    /// SendRebetRequest. previousGroupBet does the same for groupBetDict.
    /// </summary>
    public Dictionary<string, int> previousBet = new Dictionary<string, int>();
    /// <summary>
    /// ClrAction clears every button in these two shared lists and sums the single-seat stakes of
    /// their seats.
    /// </summary>
    public static List<BetButton> betButtons = new List<BetButton>();
    public static List<ButtonConnecter> grpBetButtons = new List<ButtonConnecter>();
    public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();

    /// <summary>
    /// Red numbers. Together with blackButtonID and greenButtonID, this list picks the colour of
    /// history entries, of the result text and of the colour sound. Black numbers are drawn in
    /// yellow.
    /// </summary>
    public string[] redButtonID = new[]
    {
        "1", "3", "5", "7", "9", "12", "14", "16", "18", "19", "21", "23", "25", "27", "30", "32", "34", "36"
    };

    public string[] blackButtonID = new[]
    {
        "2", "4", "6", "8", "10", "11", "13", "15", "17", "20", "22", "24", "26", "28", "29", "31", "33", "35"
    };

    /// <summary>
    /// Both zeros. The server and the wheel code use 37 for 00, and the display code turns 37 back
    /// into 00.
    /// </summary>
    public string[] greenButtonID = { "0", "00" };

    // buttons
    [SpaceAttribute] public Button clearBtn, repeatBtn, betButton, doubleBtn, infoBtn, refreshBtn, exitBtn, muteBtn;
    public Button takeBtn;
    public Sprite muteEnabled, muteDisabled;
    public Transform chipHightLight;

    /// <summary>
    /// Sound state shown on muteBtn. Init sets it to true, so the first press flips it to false and
    /// shows the Sound Off sprite and label.
    /// </summary>
    public bool MuteB = false;

    public Image TimerImage, TimerAnimImage;
    public Text[] gamePlayHis;

    public GameObject wheel;
    public GameObject infoPanel, winMarker;

    //String containing the name of the site to redirect to when the user wants more coins. 
    public string websiteUrl = "http://games.example/";
    public float SpinTime = 15f;
    public GameObject instructionPanel;
    public Image ButtonBlocker;
    public Text winNameText, winText;
    public float GameTimer;

    public GameObject spinWheelCtrl;
    /// <summary>
    /// Filled in Init from spinWheelCtrl. StartWheelRotation hands it the numeric result.
    /// </summary>
    [HideInInspector] public SpinWheelRoulette spinScriptCS;

    public WindialogR winDialog;

    #endregion


    #region PUBLIC METHODS

    /// <summary>
    /// Must run before the round starts. It replaces the four stake dictionaries, zeroes inPlay,
    /// wires the button listeners, and hides the win marker, ball, win labels, info panel and win
    /// dialog.
    /// </summary>
    public void Init(string gID)
    {
        seatBetDict = new Dictionary<string, int>();
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();
        inPlay = 0;
        seatBetDict.Clear();
        groupBetDict.Clear();

        winMarker.SetActive(false);
        version.text = "V " + Application.version;

        clearBtn.onClick.AddListener(ClearBtnPressed);
        repeatBtn.onClick.AddListener(RepeatBtnpressed);
        doubleBtn.onClick.AddListener(DoubleBtnPressed);
        infoBtn.onClick.AddListener(InfoBtnPressed);
        refreshBtn.onClick.AddListener(RefreshBtnPressed);
        muteBtn.onClick.AddListener(MutebtnPressed);

        #region Default Init

        // Selects the first chip in selectedChip as the starting chip, passing its own chip value.
        selectedChip[0].GetComponent<HoverButton>().SelectChip(selectedChip[0].GetComponent<HoverButton>().chips);

        EnablePlayButton(ButtonType.REPEAT, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.REPEAT, false);

        // Alpha 0 keeps the power-spin image invisible until Res shows it for a bonus spin.
        powerspinImage.color = new Color(255f, 255f, 255f, 0f);

        MuteB = true;

        #endregion

        spinScriptCS = spinWheelCtrl.GetComponent<SpinWheelRoulette>();

        EnableWinLabel(false);
        infoPanel.SetActive(false);

        wheel.GetComponent<WheelR1>().ball.gameObject.SetActive(false);

        winDialog.gameObject.SetActive(false);
        // Besides closing the input fields, this makes each bet button run its CheckForBet.
        DisableInputFields();
    }

    public void OpenUrl()
    {
        Application.OpenURL(websiteUrl);
    }


    /// <summary>
    /// The Clear button is disabled even when SendClearRequest does nothing because the round is
    /// past COUNTDOWN.
    /// </summary>
    public void ClearBtnPressed()
    {
        DisableInputFields();
        SendClearRequest();
        EnablePlayButton(ButtonType.CLEAR, false);
    }

    public void RefreshBtnPressed()
    {
    }

    public void SplitIndicatorTxtUpdate(string data)
    {
        splitIndicator.text = data;
    }

    public void InfoBtnPressed()
    {
        infoPanel.GetComponent<InfoPanel>().OnHistoryPressed();
    }

    /// <summary>
    /// The blink is switched off 25 seconds later through Invoke, which calls DisableTimerBlink by
    /// name. UpdateTimer starts the blink at 25 seconds left, so it stops at about zero.
    /// </summary>
    public void EnableTimerBlink()
    {
        TimerAnimImage.gameObject.SetActive(true);

        Invoke("DisableTimerBlink", 25);
    }

    public void DisableTimerBlink()
    {
        TimerAnimImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any exception thrown inside the request reaches OnError, which shows the not-enough-points
    /// message.
    /// </summary>
    public void RepeatBtnpressed()
    {
        SendRebetRequest(OnError);
    }

    public void DoubleBtnPressed()
    {
        SendDoubleRequest(OnError);
    }

    #endregion

    #region UI_MANAGER

    /// <summary>
    /// The header's Mute does the muting itself. MuteB only drives the sprite and the label of
    /// muteBtn, whose first child must hold a Text.
    /// </summary>
    public void MutebtnPressed()
    {
        UIManager.Instance.header.GetComponent<Header>().Mute();

        MuteB = !MuteB;

        if (MuteB)
        {
            muteBtn.GetComponent<Image>().sprite = muteEnabled;
            muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound On";
        }
        else
        {
            muteBtn.GetComponent<Image>().sprite = muteDisabled;
            muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound Off";
        }
    }

    public void UpdateResult(string data)
    {
        Result.text = data;
    }

    // filter if play is allowed
    public void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        // Only CLEAR, DOUBLE, REPEAT and INFO map to a button; any other ButtonType is ignored.
        switch (buttonType)
        {
            case ButtonType.CLEAR:
                clearBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:
                doubleBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:
                repeatBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
        }
    }

    /// <summary>
    /// Shows the not-enough-points message for every exception, whatever its type.
    /// </summary>
    void OnError(Exception e)
    {
        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
    }


    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int tripleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }

    /// <summary>
    /// GameObject.Find must find an object named by number, or the call throws before the win text
    /// is set. The win text shows totalWin when it is positive and is emptied otherwise.
    /// </summary>
    public void HighLightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        totalBetWinChips = 0;

        GameObject obj = GameObject.Find(number).gameObject;

        totalBetWinChips = totalWin;

        if (totalBetWinChips > 0)
        {
            winText.text = totalBetWinChips.ToString();
        }
        else
        {
            winText.text = string.Empty;
        }
    }

    /// <summary>
    /// Payout multiple for a bet covering length numbers: 1 gives 35, 2 gives 17, 3 gives 11, 4
    /// gives 8, 5 gives 6, 6 gives 5, 12 gives 2 and 18 gives 1. Any other length gives 0.
    /// </summary>
    int winPrizes(int length)
    {
        int amt = 0;
        switch (length)
        {
            case 1:
                amt = 35;
                break;
            case 2:
                amt = 17;
                break;
            case 3:
                amt = 11;
                break;
            case 4:
                amt = 8;
                break;
            case 5:
                amt = 6;
                break;
            case 6:
                amt = 5;
                break;
            case 12:
                amt = 2;
                break;
            case 18:
                amt = 1;
                break;
        }

        return amt;
    }


    /// <summary>
    /// Writes one history slot, and an index past the end of gamePlayHis is ignored. The colour
    /// comes from the red, black and zero lists; a value in none of them keeps the slot's previous
    /// colour while its text is replaced.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, string time = "")
    {
        #region HISTORY UPDATE

        // The server sends 00 as 37, so data 37 becomes 00 and is then shown in green.
        if (data == "37") data = "00";

        if (index >= gamePlayHis.Length)
        {
            return;
        }

        //for black
        for (int i = 0; i < blackButtonID.Length; i++)
        {
            if (data == blackButtonID[i])
            {
                gamePlayHis[index].color = Color.yellow;
            }
        }

        //for red
        for (int i = 0; i < redButtonID.Length; i++)
        {
            if (data == redButtonID[i])
            {
                gamePlayHis[index].color = Color.red;
            }
        }

        //for green
        if (data == "0" || data == "00")
        {
            gamePlayHis[index].color = Color.green;
        }

        gamePlayHis[index].text = data;

        #endregion
    }


    //Input Handling
    private void Update()
    {
        // In keyboard mode the bet buttons' input fields are closed every frame unless an
        // InputField has focus. Arrow and letter keys act only during COUNTDOWN and only while
        // something is selected.
        if (UIManager.Instance.inputType == InputType.INPUT_KEYBOARD)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                    DisableInputFields();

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

        // Escape leaves the game once, and only with the info panel closed; an open panel is closed
        // by the key mapping when the key comes up.
        if (Input.GetKeyDown(KeyCode.Escape) && !infoPanel.activeSelf)
        {
            Quit();
        }
    }

    /// <summary>
    /// Handles at most one key per frame, in the order of the branches. Arrow keys move to the
    /// neighbouring Selectable of the selected object and act, by calling numberSelection, only
    /// when that neighbour is a bet button. The selected object must carry a Selectable.
    /// </summary>
    void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow)) //Left arrow selection
        {
            Selectable left = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();

            if (left != null && left.GetComponent<BetButton>())
            {
                left.GetComponent<BetButton>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow)) //Right arrow selection
        {
            Selectable right = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();

            if (right != null && right.GetComponent<BetButton>())
            {
                right.GetComponent<BetButton>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow)) //Up shift arrow selection
        {
            Selectable up = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();

            if (up != null && up.GetComponent<BetButton>())
            {
                up.GetComponent<BetButton>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow)) //Down arrow selection
        {
            Selectable down = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (down != null && down.GetComponent<BetButton>())
            {
                down.GetComponent<BetButton>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.C)) //Clear bet button on keyboard
        {
            ClearBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.D)) //Double bet button on keyboard
        {
            DoubleBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.R)) //Repeat bet button on keyboard
        {
            RepeatBtnpressed();
        }
        else if (Input.GetKeyUp(KeyCode.I)) //Info bet button on keyboard
        {
            InfoBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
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

    //disable all inputfield
    public void DisableInputFields()
    {
        foreach (Button b in BetButtons)
        {
            b.GetComponent<BetButton>().DisableInputField();
            b.GetComponent<BetButton>().CheckForBet();
        }
    }


    /// <summary>
    /// Shows the value in the header through UIManager and in this table's balance label. Callers
    /// that change the stored balance set GameController.Instance.balance themselves.
    /// </summary>
    public void UpdateBalance(int balance)
    {
        UIManager.Instance.UpdateBalance(balance);
        balanceTxt.text = balance.ToString();
    }

    public void EnableWinLabel(bool enable)
    {
        winText.enabled = enable;
        winNameText.enabled = enable;
    }

    /// <summary>
    /// Fills the timer image as time runs out, with fill = (90 - progress) / 90. So 90 seconds left
    /// gives 0, 30 left gives 60 / 90 ≈ 0.67, and 0 left gives a full image.
    /// </summary>
    public void TimerProgress(int progress)
    {
        float v = 90 - progress;

        TimerImage.fillAmount = v / 90;
    }


    public void CloseWinDialog()
    {
    }

    public void CancelTweens()
    {
    }

    public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    /// <summary>
    /// Shows data in the instruction panel, which hides itself again.
    /// </summary>
    public void UpdateStatusMsg(string data)
    {
        txtMsg.text = data;
        ShowInstructionPanel();
    }

    private void ShowInstructionPanel()
    {
        instructionPanel.SetActive(true);
        // CancelInvoke drops the pending hide from an earlier message, so the panel stays up a
        // full three seconds after the latest one.
        CancelInvoke("hideIns");
        Invoke("hideIns", 3f);
    }

    private void hideIns()
    {
        instructionPanel.SetActive(false);
    }

    /// <summary>
    /// Leaving the table goes through the header's CloseTripleChance.
    /// </summary>
    private void Quit()
    {
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    /// <summary>
    /// The dialog hides itself three seconds later through DisableWinD, which Invoke calls by name.
    /// </summary>
    public void ShowWindialog(string win)
    {
        winDialog.gameObject.SetActive(true);
        winDialog.SetWinAmount(win);
        Invoke("DisableWinD", 3f);
    }

    private void DisableWinD()
    {
        winDialog.gameObject.SetActive(false);
    }

    public void UpdateWonChips(string chips)
    {
        winText.text = chips;
    }

    /// <summary>
    /// Moves the highlight under the chip's parent and puts it at the chip's local position, 4.3
    /// units lower.
    /// </summary>
    public void SetChipHighLightPos(Transform chip)
    {
        chipHightLight.SetParent(chip.parent);
        chipHightLight.localPosition = new Vector3(chip.localPosition.x, chip.localPosition.y - 4.3f, 0f);
    }

    /// <summary>
    /// An ID of two or more characters is split at Length / 2, so a five-character ID gives parts
    /// of two and three characters before they are joined for txtRoomID.
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int half = roomid.Length / 2;
            string firstPart = roomid.Substring(0, half);
            string secondPart = roomid.Substring(half, roomid.Length - half);
            roomid = firstPart + string.Empty + secondPart;
        }
        else
        {
            roomid += string.Empty;
        }

        txtRoomID.text = roomid;
    }

    /// <summary>
    /// Called once a second with the seconds left. At exactly 25 seconds left it starts the blink,
    /// the final-chance sound and the last-chance message. The label and the fill image are updated
    /// on every call.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        if (sec == 25)
        {
            EnableTimerBlink();
            AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
            UpdateStatusMsg(Constants.LAST_CHANCE);
        }

        TimerTxt.text = sec.ToString("D");
        TimerProgress(sec);
    }

    public void UpdateInPlayChips(int inp)
    {
        txtInPlay.text = inp.ToString();
    }

    /// <summary>
    /// Only STOP_BETTING and COUNTDOWN show a message. STOP_BETTING also raises the blocker over
    /// the bet buttons and COUNTDOWN removes it; other phases change nothing.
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

    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.gameObject.SetActive(true);
        }
        else
        {
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    public void UpdateAdjustPointResponse(int data)
    {
        // When the balance alone is short but balance plus in-play covers the amount, all bets are
        // cleared first, which returns the in-play chips, and then the amount is deducted. If even
        // that is short, the balance stays as it was and no message shows.
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance -= data;
        }
        else if (GameController.Instance.balance < data && GameController.Instance.balance + inPlay >= data)
        {
            // During the countdown, take a balance of 100, an in-play of 50 and an amount of 120.
            // The first test fails, 150 covers 120, the clear brings the balance to 150, and the
            // deduction leaves 30.
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            SendClearRequest();
            GameController.Instance.balance -= data;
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
    /// Adds the transferred amount straight to the balance and shows it.
    /// </summary>
    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance += data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }


    #endregion

    #region WHEEL_VARIABLES & IMPLEMENTATION

    /// <summary>
    /// number arrives with 00 already turned into 37, so winImages is indexed by 0 to 37 before the
    /// text is changed back to 00 for display.
    /// </summary>
    private void ShowResultTxt(string number, int totalWin)
    {
        winNumberI.sprite = winImages[int.Parse(number)];

        if (number == "37")
        {
            Debug.Log("37");
            number = "00";
        }
        //for black
        for (int i = 0; i < blackButtonID.Length; i++)
        {
            if (number == blackButtonID[i])
            {
                Result.color = Color.yellow;
            }
        }

        //for red
        for (int i = 0; i < redButtonID.Length; i++)
        {
            if (number == redButtonID[i])
            {
                Result.color = Color.red;
            }
        }

        //for green
        if (number == "0" || number == "00" || number == "37")
        {
            Result.color = Color.green;
        }

        // The result is hidden and filled in here, then revealed by Res after its waits.
        Result.gameObject.SetActive(false);
        Result.text = number;

        EnableWinLabel(false);
        StartCoroutine(Res(number, totalWin));
    }


    /// <summary>
    /// Waits eight seconds of real time, which ignores Time.timeScale, and then one second of game
    /// time. A round with no win then has its stakes cleared.
    /// </summary>
    IEnumerator Res(string number, int totalWin)
    {
        yield return new WaitForSecondsRealtime(8f);
        yield return new WaitForSeconds(1f);
        if (totalWin <= 0) ClearBtnPressed();

        // Back to 37, for the sound index and the BetButtons index.
        if (number == "00") number = "37";

        AudioManager.Instance.PlayNumberSounds(int.Parse(number));

        powerspinImage.color = new Color(255, 255, 255, 0);

        // The tray slides to y = -35 over one second. The win marker is then put on the winning
        // button's position and moved under the button container's parent; setting
        // transform.parent keeps its world position, so it stays over that button.
        LeanTween.moveLocalY(GetWinImageTray, -35, 1)
            .setOnComplete(() =>
            {
                winMarker.SetActive(true);
                Result.transform.parent.gameObject.SetActive(true);

                if (number == "00") number = "37";

                winMarker.transform.parent = BetButtons[int.Parse(number)].transform;
                winMarker.transform.localPosition = new Vector3(0f, 0f, 0f);

                winMarker.transform.parent = buttonContainer.parent;
            });

        AudioManager.Instance.wheelSpinSound.Stop();

        yield return new WaitForSeconds(1f);


        for (int i = 0; i < blackButtonID.Length; i++)
        {
            if (number == blackButtonID[i])
            {
                AudioManager.Instance.PlayEffects(Effects.BLACK);
            }
        }

        //for red
        for (int i = 0; i < redButtonID.Length; i++)
        {
            if (number == redButtonID[i])
            {
                AudioManager.Instance.PlayEffects(Effects.RED);
            }
        }

        //for green
        if (number == "0" || number == "37") AudioManager.Instance.PlayEffects(Effects.GREEN);

        // Outside power-spin mode the value goes back to 1. In power-spin mode with a player
        // bonus, the value picks the sprite, so a value of 3 shows powerSpinImages[2].
        if (!powerSpinMode)
        {
            powerSpinValue = 1;
        }
        else
        {
            if (GameController.Instance.playerBonus)
            {
                powerspinImage.sprite = powerSpinImages[powerSpinValue - 1];
                powerspinImage.color = new Color(255, 255, 255, 255);
            }
        }

        AudioManager.Instance.wheelSpinSound.Stop();

        // Cancels earlier tweens on the result, snaps it to zero scale, then shows it and grows it
        // to full size over 0.3 seconds.
        LeanTween.cancel(Result.gameObject);
        LeanTween.scale(Result.gameObject, new Vector3(0.0f, 0.0f, 0f), 0f).setOnComplete(
            () =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
            });

        // The server balance stored by WaitForGameOver is put on screen here, after the number is
        // revealed.
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
    }

    /// <summary>
    /// Blanks the first ten history slots and empties the stored spin history. The slots' text
    /// colours are left as they were.
    /// </summary>
    public void ClearHistory()
    {
        for (int i = 0; i < 10; i++)
        {
            UpdateGamePlayHistory(i, string.Empty, string.Empty);
        }

        spinHistoryDict.Clear();
    }

    #endregion

    #region Others

    /// <summary>
    /// After STOP_COUNTDOWN, the countdown loop ends at its next check, and the bet, double, repeat
    /// and random-bet requests do nothing.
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
    /// The tray holding the win number image. Res raises it to y = -35 and DisableUI lowers it to y
    /// = -250.
    /// </summary>
    public GameObject GetWinImageTray => winNumberI.transform.parent.gameObject;

    /// <summary>
    /// Returns curChip to the value of the first chip in selectedChip.
    /// </summary>
    public void Reset()
    {
        if (selectedChip != null)
        {
            curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        }
    }

    #endregion


    #region SFS_UPDATES

    /// <summary>
    /// Sets up the table for a player joining a round. The server's time, balance and history
    /// replace local state, all four stake dictionaries are emptied, and a new countdown coroutine
    /// starts from this.gameTime.
    /// </summary>
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime,
        string rules, int singleBetLimit, int doubleBetLimit,
        int tripleBetLimit, bool powerSpinMode,
        int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted)
    {
        string luckyNumber = string.Empty;
        int count = 0;
        this.gameTime = gameTime;
        seatBetDict.Clear();
        groupBetDict.Clear();
        spinHistoryDict.Clear();
        previousBet.Clear();
        previousGroupBet.Clear();

        foreach (SpinHistory history in spinHistory)
        {
            luckyNumber = history.luckyNo;

            spinHistoryDict.Add(count, history);

            count++;
        }

        // History is drawn before the phase is decided, so it appears even when betting starts
        // closed.
        ShowSpinHistory();

        // With 5 seconds left, for example, the phase is STOP_BETTING and DisableUI clears the
        // board; with 6 seconds left it is COUNTDOWN.
        if (this.gameTime <= 5)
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
        UpdateTimer(this.gameTime);
        UpdateInPlayChips(inplay);
        UpdateMsg();
        ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);

        GameController.Instance.balance = balance;

        // A balance of zero or below turns off the header's password button.
        if (balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }

        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }

    /// <summary>
    /// Keeps the power-spin data and history from the result reply, then starts WaitForGameOver,
    /// which holds the spin until the countdown ends. A second reply replaces a wait that is still
    /// pending.
    /// </summary>
    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount TWA,
        List<SpinHistory> spinHistory,
        int bal,
        string gID,
        bool powerSpinM,
        int powerSpinV)
    {
        this.powerSpinValue = powerSpinV;
        this.powerSpinMode = powerSpinM;
        // The stored history is only redrawn when Highlight calls ShowSpinHistory after the spin.
        UpdateSpinHistory(spinHistory);
        if (waitForGame != null) StopCoroutine(waitForGame);
        waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA.singleWin, TWA.doubleWin, TWA.tripleWin, hasWin, bal);
        StartCoroutine(waitForGame);
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// UIUpdate applies the server's stake, balance and in-play figures for one seat; the balance
    /// is then overwritten with bal.
    /// </summary>
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        UIUpdate(dt);

        GameController.Instance.balance = bal;

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// The first key of each element is taken as the seat, and its integer value as the doubled
    /// stake. Remove followed by Add replaces any earlier stake on that seat.
    /// </summary>
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            foreach (SFSObject obj in seatsChipsDoubeArr)
            {
                string[] keys = obj.GetKeys();
                string seatNo = keys[0];
                int chips = obj.GetInt(seatNo);
                UpdateChipsOnSeat(seatNo, chips);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, chips);
            }
        }

        GameController.Instance.balance = bal;

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// The server's balance and in-play figures are shown before Clear empties the board and both
    /// stake dictionaries.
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
    /// Starts a new round. The new countdown enumerator is created here but started only at the
    /// end, after gameTime has its new value, because the loop reads gameTime as it runs.
    /// </summary>
    public void UpdateResetResponse(string roomID, int gameTime)
    {
        if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
        countdownTimerCo = StartCountdown();

        UpdateBalance(GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

        gameState = GameState.COUNTDOWN;
        // inPlay goes to zero without being added back to the balance, so the last round's stakes
        // stay spent.
        inPlay = 0;
        previousBet.Clear();
        previousGroupBet.Clear();
        winMarker.SetActive(false);

        // Copies the round's stakes into previousBet and previousGroupBet before Clear empties the
        // live dictionaries; in the other order Repeat would have nothing to replay.
        if (seatBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> pair in seatBetDict)
            {
                previousBet.Add(pair.Key, pair.Value);
            }
        }

        if (groupBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            foreach (KeyValuePair<string, int> pair in groupBetDict)
            {
                previousGroupBet.Add(pair.Key, pair.Value);
            }
        }

        startG = true;

        // Clear runs ClrAction, which turns Repeat on when previous stakes exist, then clears
        // every bet button and both dictionaries.
        Clear();

        UpdateMsg();

        this.powerSpinMode = powerSpinMode;

        if (powerSpinMode)
        {
            this.powerSpinValue = powerSpinValue;
        }

        Debug.Log("reset powerSpinMode: " + powerSpinMode);
        Debug.Log("reset powerSpinValue: " + powerSpinValue);

        ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
        ClrAction();
        winMarker.SetActive(false);

        UIManager.Instance.UpdateRoomID(roomID);

        this.gameTime = gameTime;
        GameController.Instance.lagProcessed = false;
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        seatBetDict.Clear();
        groupBetDict.Clear();

        CloseWinDialog();

        UpdateInPlayChips(inPlay);
        UpdateTimer(this.gameTime);

        // With the phase just set to COUNTDOWN and inPlay already zero, this adds nothing to the
        // balance and clears the board again.
        SendClearRequest();

        // The enumerator has not run yet, so stopping it changes nothing before it starts counting
        // from the new gameTime.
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
    /// Server rebet reply. Each element names a seat under seat and its stake under bet, and that
    /// stake replaces the local one.
    /// </summary>
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if (seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach (SFSObject obj in seatsChipsArr)
            {
                string seatNo = obj.GetText("seat");
                int chips = obj.GetInt("bet");
                UpdateChipsOnSeat(seatNo, chips);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, chips);
            }
        }

        GameController.Instance.balance = bal;

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    } // end rebet

    /// <summary>
    /// Undo of the last chip on one seat. A lastBet of zero or less means nothing remains, so the
    /// seat's selection is reverted and its entry removed. A positive lastBet is the stake that
    /// remains, so it replaces the entry and the button shows it.
    /// </summary>
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        GameController.Instance.balance = bal;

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
    } // end clrsb

    /// <summary>
    /// Same seat and bet layout as the rebet reply. Afterwards the group buttons' info display is
    /// refreshed.
    /// </summary>
    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null && bets.Count > 0)
        {
            foreach (SFSObject obj in bets)
            {
                int chips = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");

                UpdateChipsOnSeat(seatNo, chips);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, chips);
            }
        }

        GameController.Instance.balance = bal;

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);

        GroupBtnScript.RefreshInfoUI();
    } // end betarr

    /// <summary>
    /// A returned stake of zero removes the seat instead of storing 0. When no single-seat stake is
    /// left, Clear and Double are disabled; group stakes are not counted for this.
    /// </summary>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {
            foreach (SFSObject obj in undobets)
            {
                int chips = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");

                UpdateChipsOnSeat(seatNo, chips);
                seatBetDict.Remove(seatNo);

                if (chips > 0) seatBetDict.Add(seatNo, chips);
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

    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        if (randomBets != null && randomBets.Count > 0)
        {
            foreach (SFSObject obj in randomBets)
            {
                int chips = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");
                UpdateChipsOnSeat(seatNo, chips);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, chips);
            }
        }

        GameController.Instance.balance = bal;

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(betInplay);
    } // end randomBetResponse

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// A positive in-play figure from the server means the bets were kept. Otherwise the board is
    /// cleared as a refusal, which leaves the balance as it is; bal is only logged.
    /// </summary>
    public void UpdateBetResponse(int bal, int betInplay)
    {
        Debug.Log("balkance: " + bal);
        Debug.Log("inplay: " + betInplay);

        if (betInplay > 0)
            UpdateStatusMsg(Constants.BET_ACCEPTED);
        else
        {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
            SendClearRequest(true);
        }
    }


    /// <summary>
    /// Moves to STOP_BETTING and raises the blocker before sending, so no stake can change while
    /// the whole board goes out in one request.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        DisableUI(false);

        SendAllBetRequest();
    }

    /// <summary>
    /// The server's balance is shown after the refusal clear, because that clear does not credit
    /// inPlay itself.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest(true);
        UpdateBalance(bal);
    }

    #endregion


    #region SFS_REQUESTS

    /// <summary>
    /// Each pass waits one second of game time, takes a second off gameTime and redraws the timer.
    /// At exactly 10 seconds left betting closes, with STOP_BETTING, the wheel's StopWheelSpin, and
    /// the no-more-bets sound and message. At zero the phase becomes STOP_COUNTDOWN and the loop
    /// ends. Starting from 15, betting closes after five passes and the loop ends after fifteen.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1);
            UpdateGameTimer(1, false);

            UpdateTimer(gameTime);

            if (gameTime <= 10 && gameTime == 10)
            {
                gameState = GameState.STOP_BETTING;
                wheel.GetComponent<WheelR1>().StopWheelSpin();

                AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                UpdateStatusMsg(Constants.NO_MORE_PLAY);
            }

            if (gameTime <= 0)
            {
                gameState = GameState.STOP_COUNTDOWN;
            }
        }
    }

    /// <summary>
    /// Subtracts seconds from gameTime under lock_ and clamps the result at zero, so 3 minus 5
    /// gives 0.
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


    /// <summary>
    /// Undoes lastBet chips on one seat or, with Group, on one group. The balance and inPlay move
    /// back before the sign check. For a positive lastBet the key must already be in the chosen
    /// dictionary, or the lookup throws KeyNotFoundException. With seat 7 at 30 and a lastBet of
    /// 10, the balance gains 10, inPlay loses 10, and the stake becomes 20. A stake that reaches
    /// zero stays in the dictionary as 0.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject obj = new SFSObject();
        obj.PutText("seatno", seat);
        obj.PutInt("lastbet", lastBet);
        obj.PutUtfString("cmd", "clrsb");

        Galnevio.GameController.Instance.balance += lastBet;
        inPlay -= lastBet;

        UpdateBalance(Galnevio.GameController.Instance.balance);
        UpdateInPlayChips(inPlay);

        if (lastBet > 0)
        {
            if (Group)
            {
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
    /// Doubles stakes during COUNTDOWN as far as the balance allows. Stakes are walked in
    /// dictionary order, single seats first, keeping a running total, and a seat qualifies only
    /// while that total stays within the balance. With a balance of 50 and stakes of 20, 20 and 20,
    /// the totals are 20, 40 and 60, so two seats qualify.
    /// </summary>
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

                List<string> doubleBetSeatList = new List<string>();

                foreach (KeyValuePair<string, int> pair in seatBetDict)
                {
                    chipsRequired += pair.Value;

                    if (chipsRequired <= GameController.Instance.balance)
                    {
                        doubleBetSeatList.Add(pair.Key);
                    }
                }

                foreach (KeyValuePair<string, int> pair in groupBetDict)
                {
                    chipsRequired += pair.Value;

                    if (chipsRequired <= GameController.Instance.balance)
                    {
                        doubleBetSeatList.Add(pair.Key);
                    }
                }

                Debug.Log("chipsRequired after: " + chipsRequired);

                int totalNetChips = 0;
                bool hasMaxLimitReached = false;

                foreach (string seat in doubleBetSeatList)
                {
                    bool limitReached = false;

                    int netBet = 0;

                    if (seatBetDict.ContainsKey(seat))
                    {
                        netBet = seatBetDict[seat];
                    }
                    else
                    {
                        netBet = groupBetDict[seat];
                    }

                    // A doubled stake above singleBetLimit, for single seats and groups alike, is
                    // left as it was and only sets the max-limit message. A doubled seat costs its
                    // old stake once more, which is what totalNetChips adds.
                    int doubledChips = netBet * 2;
                    Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " +
                              GameController.Instance.tripleBetLimit);
                    if (doubledChips > Galnevio.GameController.Instance.singleBetLimit)
                    {
                        limitReached = true;
                    }

                    if (!limitReached)
                    {
                        UpdateChipsOnSeat(seat, doubledChips);

                        if (isGroupKey(seat))
                        {
                            groupBetDict[seat] = doubledChips;
                        }
                        else
                        {
                            seatBetDict[seat] = doubledChips;
                        }

                        totalNetChips += netBet;
                    }
                    else
                    {
                        hasMaxLimitReached = limitReached;
                    }
                }

                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + Galnevio.GameController.Instance.balance);

                // Both messages use the same panel, so when both apply, the max-limit message
                // replaces the not-enough-points one.
                if (chipsRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }

                if (hasMaxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                // Only the seats that were doubled are charged.
                GameController.Instance.balance -= totalNetChips;
                inPlay += totalNetChips;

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
    /// Adds one curChip to a seat's stake during COUNTDOWN. ValidateSingleBet runs before anything
    /// changes, so a refused chip leaves the balance, inPlay and the stake as they were. With a
    /// curChip of 10 on seat 7 already holding 20, the stake becomes 30.
    /// </summary>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int currentBet = curChip;

                ValidateSingleBet(currentBet, seat, false);

                inPlay += currentBet;
                GameController.Instance.balance -= currentBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                int chip = 0;

                if (seatBetDict.ContainsKey(seat))
                {
                    chip = seatBetDict[seat];
                }

                chip += currentBet;
                seatBetDict[seat] = chip;
                UpdateChipsOnSeat(seat, chip);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sets a seat's stake to an absolute currentBet. The balance test sees only the difference
    /// from the old stake, and ValidateSingleBet adds the old stake back, so the limit test sees
    /// currentBet. With 20 on the seat and a currentBet of 50, the balance must cover 30 and the
    /// limit must allow 50; the old 20 is refunded and 50 charged, a net charge of 30. A smaller
    /// currentBet gives a negative difference and a refund.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat, false);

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
    /// Adds one curChip to a group's stake in groupBetDict under seat, but draws the chips on the
    /// scene object named GroupName. The button sound plays even when betting is closed.
    /// </summary>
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

                int chip = 0;

                if (groupBetDict.ContainsKey(seat))
                {
                    chip = groupBetDict[seat];
                }

                chip += currentBet;
                groupBetDict[seat] = chip;
                UpdateChipsOnSeat(GroupName, chip);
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
                ISFSArray betArray = new SFSArray();
                var currentBet = curChip;
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sends every stake in one bet request. Each single seat becomes its own entry with group_id
    /// R_GRP1, a one-seat array and its stake. Nothing is sent when both dictionaries are empty.
    /// </summary>
    public void SendAllBetRequest()
    {
        ISFSArray betArray = new SFSArray();
        Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);

        if (groupBetDict.Count > 0 || seatBetDict.Count > 0)
        {
            foreach (KeyValuePair<string, int> pair in seatBetDict)
            {
                ISFSObject bet = new SFSObject();
                ISFSObject betObj = new SFSObject();
                ISFSArray seats = new SFSArray();

                betObj.PutText("group_id", "R_GRP1");
                bet.PutText("seat", pair.Key);

                seats.AddSFSObject(bet);
                betObj.PutSFSArray("seats", seats);

                betObj.PutInt("bet", pair.Value);
                betArray.AddSFSObject(betObj);
            }


            if (groupBetDict.Count > 0)
            {
                foreach (KeyValuePair<string, int> pair in groupBetDict)
                {
                    // Each group key must name an active scene object with a ButtonConnecter,
                    // whose ConnectButtons lists the seats the group covers.
                    ButtonConnecter grp = GameObject.Find(pair.Key).GetComponent<ButtonConnecter>();

                    ISFSObject bet = new SFSObject();
                    ISFSArray seats = new SFSArray();

                    // The group_id comes from the group's size and type. Twelve-seat columns and
                    // rows, and eighteen-seat halves, colours and parities, each have their own
                    // id. Any other size uses R_GRP plus the seat count, so a four-seat group
                    // sends R_GRP4.
                    if (grp.ConnectButtons.Length == 12)
                    {
                        if (grp._groupBetTypes == ButtonConnecter.GroupBetType.C1
                            || grp._groupBetTypes == ButtonConnecter.GroupBetType.C2
                            || grp._groupBetTypes == ButtonConnecter.GroupBetType.C3)
                        {
                            bet.PutText("group_id", "R_GRPC12");
                        }
                        else if (grp._groupBetTypes == ButtonConnecter.GroupBetType.R1
                                 || grp._groupBetTypes == ButtonConnecter.GroupBetType.R2
                                 || grp._groupBetTypes == ButtonConnecter.GroupBetType.R3)
                        {
                            bet.PutText("group_id", "R_GRPR12");
                        }
                    }
                    else if (grp.ConnectButtons.Length == 18)
                    {
                        if (grp._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                        {
                            bet.PutText("group_id", "R_GRP1-18");
                        }
                        else if (grp._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                        {
                            bet.PutText("group_id", "R_GRP19-36");
                        }
                        else if (grp._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                        {
                            bet.PutText("group_id", "R_GRPR");
                        }
                        else if (grp._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                        {
                            bet.PutText("group_id", "R_GRPB");
                        }
                        else if (grp._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                        {
                            bet.PutText("group_id", "R_GRPO");
                        }
                        else if (grp._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                        {
                            bet.PutText("group_id", "R_GRPE");
                        }
                    }
                    else
                    {
                        bet.PutText("group_id", "R_GRP" + grp.ConnectButtons.Length);
                    }

                    foreach (string seat in grp.ConnectButtons)
                    {
                        ISFSObject seatObj = new SFSObject();
                        seatObj.PutText("seat", seat);
                        seats.AddSFSObject(seatObj);
                    }

                    bet.PutSFSArray("seats", seats);
                    bet.PutInt("bet", pair.Value);
                    betArray.AddSFSObject(bet);
                }
            }


            SFSObject obj = new SFSObject();

            obj.PutSFSArray("bets", betArray);
            obj.PutUtfString("cmd", "bet");

            Galnevio.SFSConnect.Instance.SendExtensionRequest("bet", obj);
            Debug.Log("bet sent");
        }
        else
        {
            Debug.Log("No Bets Found");
        }
    }

    /// <summary>
    /// Replaces the random stakes of one section during COUNTDOWN. Each bet is limit-checked by the
    /// length of its seat key: one character against singleBetLimit, two against doubleBetLimit,
    /// three against tripleBetLimit, and any other length is not checked. Bets within the limit
    /// become the seat's stake and are charged; the rest only set the max-limit message.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets,
        List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betArray.Count > 0)
            {
                foreach (string a in prevBetSeatList)
                {
                    seatBetDict.Remove(a);
                    UpdateChipsOnSeat(a, 0);
                }
            }


            SFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", betArray);
            obj.PutInt("section", section);
            obj.PutInt("tab_index", tripleBetTabIndex);
            obj.PutUtfString("cmd", "randomBet");

            // The earlier stakes of the section's seats, prevRandBets, go back into the balance
            // and out of inPlay before the new ones are charged.
            Galnevio.GameController.Instance.balance += prevRandBets;
            inPlay -= prevRandBets;

            int totalNetChips = 0;
            bool hasMaxLimitReached = false;

            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject o in betArray)
                {
                    bool limitReached = false;

                    int bet = o.GetInt("bet");
                    string seat = o.GetText("seat");

                    int len = seat.Length;

                    switch (len)
                    {
                        case 1:

                            if (bet > Galnevio.GameController.Instance.singleBetLimit)
                            {
                                limitReached = true;
                            }

                            break;
                        case 2:
                            if (bet > Galnevio.GameController.Instance.doubleBetLimit)
                            {
                                limitReached = true;
                            }

                            break;
                        case 3:
                            if (bet > Galnevio.GameController.Instance.tripleBetLimit)
                            {
                                limitReached = true;
                            }

                            break;
                    }

                    if (!limitReached)
                    {
                        seatBetDict[seat] = bet;
                        UpdateChipsOnSeat(seat, bet);
                        totalNetChips += bet;
                    }
                    else
                    {
                        hasMaxLimitReached = limitReached;
                    }
                }
            }

            GameController.Instance.balance -= totalNetChips;
            inPlay += totalNetChips;
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);

            if (hasMaxLimitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Clearing is allowed only during the countdown, or when the server has not kept the bets. It
    /// gives the whole in-play amount back to the balance (a refusal's balance, from the server,
    /// already holds it) and empties both stake dictionaries.
    /// </summary>
    public void SendClearRequest(bool rejected = false)
    {
        if (gameState == GameState.COUNTDOWN || rejected)
        {
            SFSObject obj = new SFSObject();

            obj.PutUtfString("cmd", "clear");

            // With a balance of 100 and an inPlay of 40, a normal clear gives 140 and 0, while a
            // refusal gives 100 and 0.
            GameController.Instance.balance += rejected ? 0 : inPlay;
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            UpdateBalance(GameController.Instance.balance);

            Clear();
        }
    }

    /// <summary>
    /// Replays last round's stakes during COUNTDOWN. The current stakes are first cleared back into
    /// the balance, then each previous seat and group gets its old stake and the total is charged.
    /// With a balance of 80, 20 staked now and 90 staked last round, the check passes because 90 ≤
    /// 100, the clear brings the balance to 100, and the replay leaves 10 with 90 in play.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();
                int chipsRequired = 0;

                List<string> rebetSeatSF = new List<string>();
                List<string> rebetSeatDF = new List<string>();

                ValidateRebet();

                SendClearRequest();

                foreach (KeyValuePair<string, int> pair in previousBet)
                {
                    int chips = pair.Value;
                    string seat = pair.Key;

                    UpdateChipsOnSeat(seat, chips);
                    seatBetDict[seat] = chips;
                    chipsRequired += chips;
                }

                foreach (KeyValuePair<string, int> pair in previousGroupBet)
                {
                    int chips = pair.Value;
                    string seat = pair.Key;

                    UpdateChipsOnSeat(seat, chips);
                    groupBetDict[seat] = chips;
                    chipsRequired += chips;
                }

                GameController.Instance.balance -= chipsRequired;
                inPlay += chipsRequired;

                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                // Repeat stays off until ClrAction turns it on again.
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    #endregion


    /// <summary>
    /// The balance is checked against the new chip alone. The limit is checked against the new chip
    /// plus the stake already on this seat in seatBetDict, or in groupBetDict for a group. With a
    /// limit of 500, 450 already staked and a chip of 100, the total is 550 and
    /// MaxLimitReachedException is thrown.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {
        int c = bet;

        if (c > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        // Group stakes are kept in groupBetDict, so a group's stake is added from there.
        if (seatBetDict.ContainsKey(seat))
        {
            c += seatBetDict[seat];
        }

        if (groupB && groupBetDict.ContainsKey(seat))
        {
            c += groupBetDict[seat];
        }

        // singleBetLimit applies to group stakes as well as to single seats.
        if (c > GameController.Instance.singleBetLimit)
        {
            throw new MaxLimitReachedException();
        }
    }

    /// <summary>
    /// The balance must cover five chips. Then seats 0 to 9 are each checked with one curChip
    /// through ValidateSingleBet, and the first failure is thrown on.
    /// </summary>
    void ValidateOEBet(int section, bool row, int tab, string name)
    {
        int totalBetChips = curChip * 5;
        List<string> section1Slots = new List<string>();

        if (totalBetChips > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        section1Slots.Clear();
        for (int i = 0; i < 10; i++)
        {
            string seat = null;

            if (name == "E")
            {
                seat = i.ToString();
                section1Slots.Add(seat);
            }
            else
            {
                seat = i.ToString();
                section1Slots.Add(seat);
            }
        }

        foreach (string seat in section1Slots)
        {
            int c = curChip;

            try
            {
                ValidateSingleBet(c, seat);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    /// <summary>
    /// Checks that at least one random chip fits before GenRandomBet draws. The seat pool depends
    /// on section, which must be 1 to 6. Sections 1, 2, 4, 5 and 6 use their whole slot lists, and
    /// section 3 uses the 100 entries starting at tripleBetTabIndex * 100, so tab 2 takes entries
    /// 200 to 299.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> slot = null;
        List<string> rndBetSeatList = new List<string>();

        int minSeat = 0;
        int maxSeat = 0;

        if (section == 1)
        {
            minSeat = 0;
            maxSeat = GameController.Instance.section1Slots.Count;
            slot = new List<string>(GameController.Instance.section1Slots);
        }
        else if (section == 2)
        {
            minSeat = 0;
            maxSeat = GameController.Instance.section2Slots.Count;
            slot = new List<string>(GameController.Instance.section2Slots);
        }
        else if (section == 3)
        {
            minSeat = GameController.Instance.tripleBetTabIndex * 100;
            maxSeat = (GameController.Instance.tripleBetTabIndex + 1) * 100;

            slot = new List<string>();

            for (int i = minSeat; i < maxSeat; i++)
            {
                slot.Add(GameController.Instance.section3Slots[i] + "");
            }
        }
        else if (section == 4)
        {
            minSeat = 0;
            maxSeat = GameController.Instance.section4Slots.Count;
            slot = new List<string>(GameController.Instance.section4Slots);
        }
        else if (section == 5)
        {
            minSeat = 0;
            maxSeat = GameController.Instance.section5Slots.Count;
            slot = new List<string>(GameController.Instance.section5Slots);
        }
        else if (section == 6)
        {
            minSeat = 0;
            maxSeat = GameController.Instance.section6Slots.Count;
            slot = new List<string>(GameController.Instance.section6Slots);
        }

        // Stakes already on the pool's seats count as available, because a random bet replaces
        // them.
        int prevBet = 0;

        foreach (string a in slot)
        {
            if (seatBetDict.ContainsKey(a))
            {
                prevBet += seatBetDict[a];
            }
        }


        // Each draw removes its seat, so the drawn seats are distinct and randBetChip may not
        // exceed the pool size; a draw from an empty pool indexes past the end and throws.
        for (int i = 0; i < randBetChip; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, slot.Count);
            string item = slot[randomIndex];

            rndBetSeatList.Add(item);
            slot.Remove(item);
        }


        int totalNetChips = 0;
        int c = 0;

        ISFSArray betArray = new SFSArray();

        // Every seat costs curChip, so the check depends only on the count and not on which seats
        // were drawn. It fails only when one curChip exceeds the balance plus the existing stakes.
        foreach (string a in rndBetSeatList)
        {
            totalNetChips += curChip;

            if (totalNetChips <= (GameController.Instance.balance + prevBet))
            {
                c++;
            }
        }

        if (c <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when no stake qualifies under SendDoubleRequest's
    /// running-total rule. That happens when there are no stakes, or when the first stake
    /// enumerated already exceeds the balance.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int chipsRequired = 0;
        List<string> doubleBetSeatList = new List<string>();


        foreach (KeyValuePair<string, int> pair in seatBetDict)
        {
            chipsRequired += pair.Value;
            if (chipsRequired <= GameController.Instance.balance)
            {
                doubleBetSeatList.Add(pair.Key);
            }
        }

        foreach (KeyValuePair<string, int> pair in groupBetDict)
        {
            chipsRequired += pair.Value;

            if (chipsRequired <= GameController.Instance.balance)
            {
                doubleBetSeatList.Add(pair.Key);
            }
        }

        if (doubleBetSeatList.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// The previous round's total, single and group stakes together, is compared with the balance
    /// plus the current stakes, which SendRebetRequest clears back into the balance first.
    /// </summary>
    public void ValidateRebet()
    {
        int seatChips = 0;

        foreach (KeyValuePair<string, int> pair in seatBetDict)
        {
            seatChips += pair.Value;
        }

        int chipsRequired = 0;

        foreach (KeyValuePair<string, int> pair in previousBet)
        {
            chipsRequired += pair.Value;
        }


        foreach (KeyValuePair<string, int> pair in groupBetDict)
        {
            seatChips += pair.Value;
        }

        foreach (KeyValuePair<string, int> pair in previousGroupBet)
        {
            chipsRequired += pair.Value;
        }

        // With a balance of 30, 20 staked now and 60 staked last round, 60 is above 50, so the
        // rebet is refused.
        if (chipsRequired > GameController.Instance.balance + seatChips)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Closes betting. It closes the input fields, sets STOP_BETTING, shuts the header close button
    /// and the info dialogs, lowers the result tray to y = -250, empties the result text, resets
    /// the wheel, and disables Clear, Double and Repeat. With notification the phase message is
    /// shown, which also raises the blocker; without it only the blocker goes up.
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

        LeanTween.moveLocalY(GetWinImageTray, -250, 1);

        Result.transform.parent.gameObject.SetActive(false);
        Result.text = string.Empty;

        wheel.GetComponent<WheelR1>().ResetWheel();
        EnableWinLabel(false);

        infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();

        EnablePlayButton(ButtonType.CLEAR, false);

        EnablePlayButton(ButtonType.DOUBLE, false);

        EnablePlayButton(ButtonType.REPEAT, false);
    }

    /// <summary>
    /// Replaces the stored history with dt, keyed from 0 in list order, without redrawing it.
    /// </summary>
    void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();

        int c = 0;

        foreach (SpinHistory a in dt)
        {
            spinHistoryDict.Add(c, a);
            c++;
        }
    }

    //for all button
    public void ShowSpinHistory()
    {
        // Each stored entry goes to the history slot matching its key. Entries past the end of
        // gamePlayHis are dropped, and slots with no entry keep their old text.
        foreach (KeyValuePair<int, SpinHistory> pair in spinHistoryDict)
        {
            string gNumber = pair.Value.luckyNo;
            UpdateGamePlayHistory(pair.Key, gNumber, string.Empty);
        }
    }


    /// <summary>
    /// Returns false for the single-number keys 0 to 37 and true for any other key, which
    /// SendDoubleRequest then writes to groupBetDict.
    /// </summary>
    private bool isGroupKey(string key)
    {
        bool b = false;
        if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" ||
            key == "6" || key == "7" || key == "8" || key == "9" || key == "10" ||
            key == "11" || key == "12" || key == "13" || key == "14" || key == "15" ||
            key == "16" || key == "17" || key == "18" || key == "19" || key == "20" ||
            key == "21" || key == "22" || key == "23" || key == "24" || key == "25" ||
            key == "26" || key == "27" || key == "28" || key == "29" || key == "30" ||
            key == "31" || key == "32" || key == "33" || key == "34" || key == "35" || key == "36")
        {
            b = false;
        }
        else
        {
            b = true;
        }

        return b;
    }


    /// <summary>
    /// Resets the table view: history, stakes and board, then the selected chip value.
    /// </summary>
    public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }


    /// <summary>
    /// ClrAction runs first, while the dictionaries still hold the stakes. Then every bet button
    /// and every active ButtonConnecter found in the scene is cleared, and both stake dictionaries
    /// are emptied.
    /// </summary>
    public void Clear()
    {
        ClrAction();

        for (int i = 0; i < BetButtons.Length; i++)
        {
            BetButtons[i].GetComponent<BetButton>().clear();
        }


        ButtonConnecter[] allButtons = FindObjectsOfType<ButtonConnecter>();

        for (int i = 0; i < allButtons.Length; i++)
        {
            allButtons[i].clear();
        }

        seatBetDict.Clear();
        groupBetDict.Clear();
    }

    /// <summary>
    /// Clears the buttons in the shared lists and sets the play buttons. Repeat is on exactly when
    /// a previous round's stakes exist. Clear and Double go off when the listed buttons' seats add
    /// up to zero or less in seatBetDict, where group buttons are looked up by their seat too. Info
    /// is always turned on.
    /// </summary>
    public void ClrAction()
    {
        int prevBet = 0;

        //for single button

        foreach (BetButton button in betButtons)
        {
            button.clear();

            if (seatBetDict.ContainsKey(button.seat))
            {
                prevBet += seatBetDict[button.seat];
            }
        }

        //for group button

        foreach (ButtonConnecter button in grpBetButtons)
        {
            button.clear();

            if (seatBetDict.ContainsKey(button.seat))
            {
                prevBet += seatBetDict[button.seat];
            }
        }


        if (previousBet.Count > 0 || previousGroupBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }
        else
        {
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        if (prevBet <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }


        EnablePlayButton(ButtonType.INFO, true);
    }


    /// <summary>
    /// Spins only after the countdown has run gameTime down to zero, checking once a frame. The win
    /// text is then set from the reply and the server balance stored, though that balance reaches
    /// the screen only when Res calls UpdateBalance.
    /// </summary>
    private IEnumerator WaitForGameOver(string lucky, int winAmount, int singleW, int doubleW, int tripleW,
        bool hasWin,
        int bal)
    {
        while (gameTime > 0)
        {
            yield return null;
        }

        if (hasWin)
        {
            winText.text = winAmount.ToString();
        }
        else
        {
            winText.text = string.Empty;
        }

        GameController.Instance.balance = bal;
        StartWheelRotation(lucky, winAmount, singleW, doubleW, tripleW);
    }

    private IEnumerator updateWin(int win)
    {
        Debug.Log(win + " win");
        winText.text = string.Empty;
        yield return new WaitForSeconds(11f);
        winText.text = win.ToString();
    }

    /// <summary>
    /// Places curChip on chip randomly drawn seats of one section. After ValidateRandBet, the pool
    /// is rebuilt the same way, and its seats that already hold stakes are noted with their total,
    /// prevBet, because SendRandomBetRequest refunds and replaces them. Drawn seats are taken in
    /// draw order while the running cost stays within the balance plus prevBet.
    /// </summary>
    public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        int totalBetChips = 0;
        ISFSArray betArray = new SFSArray();

        int prevBet = 0;

        try
        {
            ValidateRandBet(section, chip);

            List<string> slot = null;
            List<string> rndBetSeatList = new List<string>();

            int minSeat = 0;
            int maxSeat = 0;

            if (section == 1)
            {
                minSeat = 0;
                maxSeat = GameController.Instance.section1Slots.Count;
                slot = new List<string>(GameController.Instance.section1Slots);
            }
            else if (section == 2)
            {
                minSeat = 0;
                maxSeat = GameController.Instance.section2Slots.Count;
                slot = new List<string>(GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                minSeat = GameController.Instance.tripleBetTabIndex * 100;
                maxSeat = (GameController.Instance.tripleBetTabIndex + 1) * 100;

                slot = new List<string>();

                for (int i = minSeat; i < maxSeat; i++)
                {
                    slot.Add(GameController.Instance.section3Slots[i] + "");
                }
            }
            else if (section == 4)
            {
                minSeat = 0;
                maxSeat = GameController.Instance.section4Slots.Count;
                slot = new List<string>(GameController.Instance.section4Slots);
            }
            else if (section == 5)
            {
                minSeat = 0;
                maxSeat = GameController.Instance.section5Slots.Count;
                slot = new List<string>(GameController.Instance.section5Slots);
            }
            else if (section == 6)
            {
                minSeat = 0;
                maxSeat = GameController.Instance.section6Slots.Count;
                slot = new List<string>(GameController.Instance.section6Slots);
            }

            List<string> prevBetSeatList = new List<string>();

            foreach (string a in slot)
            {
                if (seatBetDict.ContainsKey(a))
                {
                    prevBet += seatBetDict[a];
                    prevBetSeatList.Add(a);
                }
            }


            for (int i = 0; i < chip; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, slot.Count);
                string item = slot[randomIndex];

                rndBetSeatList.Add(item);
                slot.Remove(item);
            }


            // With a chip count of 5, a curChip of 10, a balance of 25 and a prevBet of 10, the
            // running costs are 10, 20, 30, 40 and 50 against a cap of 35. So three seats go into
            // betArray and the result is PARTIAL. totalBetChips ends at the cost of every drawn
            // seat, whether sent or not.
            foreach (string a in rndBetSeatList)
            {
                totalBetChips += curChip;

                if (totalBetChips <= (GameController.Instance.balance + prevBet))
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutText("seat", a);
                    bet.PutInt("bet", curChip);

                    betArray.AddSFSObject(bet);
                }
            }

            SendRandomBetRequest(section, betArray, GameController.Instance.tripleBetTabIndex, prevBet, prevBetSeatList,
                totalBetChips, prevBet);
        }
        catch (Exception e)
        {
            // A failed check leaves betArray empty, so the result below is NONE.
            onError(e);
        }

        // FULL means every drawn seat fit: all chip of them were sent (the balance here already
        // holds the charge). PARTIAL means some seats were sent. NONE means no seat was sent.
        if (betArray.Count > 0 && betArray.Count == chip)
        {
            return RandomBet.FULL;
        }

        if (betArray.Count > 0)
        {
            return RandomBet.PARTIAL;
        }

        return RandomBet.NONE;
    }


    //rever UI system
    void revertUISelectionSystem(string seatNo)
    {
        // The object named seatNo must exist. If it has a UISetup, that is cleared. Otherwise
        // seatNo 50, 100 and so on up to 900 picks notResBtns entry 0 to 9, so 300 gives entry 3,
        // and any other name uses entry 0.
        if (GameObject.Find(seatNo).GetComponent<UISetup>())
        {
            UISetup ui = GameObject.Find(seatNo).GetComponent<UISetup>();
            ui.clear();
        }
        else
        {
            int seatArrIndex = 0;

            switch (seatNo)
            {
                case "50":
                    seatArrIndex = 0;
                    break;
                case "100":
                    seatArrIndex = 1;
                    break;
                case "200":
                    seatArrIndex = 2;
                    break;
                case "300":
                    seatArrIndex = 3;
                    break;
                case "400":
                    seatArrIndex = 4;
                    break;
                case "500":
                    seatArrIndex = 5;
                    break;
                case "600":
                    seatArrIndex = 6;
                    break;
                case "700":
                    seatArrIndex = 7;
                    break;
                case "800":
                    seatArrIndex = 8;
                    break;
                case "900":
                    seatArrIndex = 9;
                    break;
            }

            UISetup ui = GameController.Instance.notResBtns[seatArrIndex].GetComponent<UISetup>();
            ui.clear();
        }
    }

    /// <summary>
    /// update button UI on undo request
    /// </summary>
    /// <param name="seatNo"></param>
    /// <param name="chip"></param>
    private void OnUndo(string seatNo, int chip)
    {
        // The object named seatNo must exist. A BetButton on it is preferred over a
        // ButtonConnecter, and with neither nothing is updated. chip is the stake left after the
        // undo.
        if (GameObject.Find(seatNo).GetComponent<BetButton>())
        {
            BetButton ui = GameObject.Find(seatNo).GetComponent<BetButton>();
            Debug.Log(ui.name + " undoButton");
            ui.OnUndo(chip);
        }
        else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
        {
            ButtonConnecter ui = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
            Debug.Log(ui.seat + " undoButton group " + chip);
            ui.OnUndo(chip);
        }
    }

    /// <summary>
    /// update button UI on place bet.
    /// </summary>
    /// <param name="seatNo"></param>
    /// <param name="chip"></param>
    public void UpdateChipsOnSeat(string seatNo, int chip)
    {
        // Any stake update, even one to 0, hides the win label and turns Clear and Double on.
        EnableWinLabel(false);
        EnablePlayButton(ButtonType.CLEAR, true);
        EnablePlayButton(ButtonType.DOUBLE, true);

        // Same lookup as OnUndo: the object named seatNo must exist, and a BetButton is preferred
        // over a ButtonConnecter.
        if (GameObject.Find(seatNo).GetComponent<BetButton>())
        {
            BetButton ui = GameObject.Find(seatNo).GetComponent<BetButton>();
            ui.ValueUpdates(chip, false, false);
        }
        else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
        {
            ButtonConnecter ui = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
            ui.valueUpdates(chip, false, false);
        }
    }

    void HandleHistory(ISFSObject dt)
    {
    }

    
    /// <summary>
    /// Applies one seat's bet reply. The balance and in-play figures come from the server, and the
    /// stake is stored as given, replacing any earlier one.
    /// </summary>
    public void UIUpdate(ISFSObject dt)
    {
        int chip = dt.GetInt("bet");
        int section = dt.GetInt("section");

        string seat = dt.GetText("seatno");

        GameController.Instance.balance = dt.GetInt("balance");

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(dt.GetInt("inplay"));

        seatBetDict[seat] = chip;

        int len = seat.Length;

        // A three-character seat sits on a tab of the triple-number panel, and its first digit is
        // the tab. So seat 235 is the button InnerFrame/235 on tab 2 under the RightPanel object.
        // Other seats are updated only when their object has a UISetup.
        if (len == 3)
        {
            string n = System.Convert.ToString(Math.Floor((System.Convert.ToInt32(seat) / 100f)) * 100);

            string tabno = seat.Substring(0, 1);

            int tabVal = System.Convert.ToInt32(tabno);

            tripleNumberPanelSwitch triplePanel =
                GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();

            GameObject g = triplePanel.GetTabById(tabVal);

            UISetup btnSelected = g.transform.Find("InnerFrame/" + seat).GetComponent<UISetup>();

            btnSelected.valueUpdates(chip, false);
            return;
        }

        if (GameObject.Find(seat).GetComponent<UISetup>())
        {
            UISetup btnSelected = GameObject.Find(seat).GetComponent<UISetup>();

            btnSelected.valueUpdates(chip, false);
        }
    }

    /// <summary>
    /// Converts 00 to 37 for the numeric result, while the wheel gets the original text. Res and
    /// Highlight then run side by side: Highlight shows the win after nine seconds, and Res reveals
    /// the number after about ten.
    /// </summary>
    public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
    {
        string luckyNumber = luckyNo;

        if (luckyNumber == "00")
            luckyNumber = "37";

        int noLucky = int.Parse(luckyNumber);

        wheel.GetComponent<WheelR1>().SpinWheelSeq1(luckyNo, totalWon);
        //Wheel spinning sound

        AudioManager.Instance.wheelSpinSound.Play();

        Debug.Log("wheelSpinning");

        spinScriptCS.temp = noLucky;
        spinScriptCS.startRotationImmediate(noLucky.ToString(), 1);


        Result.text = " ";
        ShowResultTxt(luckyNumber, totalWon);

        //Highlight winning numbers for the player

        StartCoroutine(Highlight(noLucky.ToString(), string.Empty, string.Empty, totalWon, single, doubleW, triple));
    }
    
    
    /// <summary>
    /// Three seconds into the spin the power-spin scaling runs. Six seconds later the won number is
    /// highlighted, the win label is shown for a positive win, and the stored history is redrawn.
    /// </summary>
    private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
        yield return new WaitForSeconds(3);
        ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);

        yield return new WaitForSeconds(6f);

        HighLightWonNumber(outer, totalWon, single, doubleW, triple);
        if (totalWon > 0)
        {
            winText.text = totalWon.ToString();
            EnableWinLabel(true);
        }


        ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);

        ShowSpinHistory();
    }
}
