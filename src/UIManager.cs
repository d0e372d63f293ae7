/*
 * Bridges the login screen, the lobby and whichever game prefab is loaded, and hands server
 * responses to that game. SwitchGame destroys the current game and starts WaitForSceneLoad. That
 * coroutine records gameType and asks AssetLoader to download the matching bundle and scene.
 * OnDownloadSuccess, subscribed to AssetLoader's event in Start, stores the new game object and
 * runs LoadGame, which parents it, binds gameInterface and initialises it. Most accessors and
 * Update*Response forwarders then switch on gameType or call gameInterface, so they give null, 0
 * or do nothing until a load has finished.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using Galnevio;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using Sfs2X.Entities.Data;

public class UIManager : MonoBehaviour
{
    public enum GameType
    {
        NO_GAME,
        GameJJ1,
        Game16C,
        DOUBLE_CHANCE,
        TC1,
        GameS2W,
        RT1,
        Game52C,
        DC_AB1,
        AB1,
        TEZ1
    }

    public bool calculateReportFromGameHistory;
    /// <summary>
    /// Set in WaitForSceneLoad before the download begins, so during a load it already names the
    /// incoming game while game may still hold nothing. Every per-game accessor and dispatcher
    /// below branches on it.
    /// </summary>
    public GameType gameType{ get; set; }
    /// <summary>
    /// The component on the loaded game that carries out all game-specific work. AssignInterface
    /// sets it after a download and before InitGame. Some forwarders check it for null and some
    /// call it directly.
    /// </summary>
    GameCentre gameInterface;

    /// <summary>
    /// Only TC1 and DOUBLE_CHANCE have this box. Any other gameType, or no loaded game, gives null,
    /// so callers must check the result.
    /// </summary>
    public GameObject insuffBalanceBox
    {
        get
        {
            GameObject mbox = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        mbox = game.GetComponent<Game>().insuffBalanceBox;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        mbox = game.GetComponent<GameDC>().insuffBalanceBox;
                        break;
                }
            }
            return mbox;
        }
    }
    /// <summary>
    /// Same lookup as insuffBalanceBox but for the second box: TC1 reads the Game component,
    /// DOUBLE_CHANCE reads GameDC, and anything else gives null.
    /// </summary>
    public GameObject insuffBalanceBoxR
    {
        get
        {
            GameObject mbox = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        mbox = game.GetComponent<Game>().insuffBalanceBoxR;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        mbox = game.GetComponent<GameDC>().insuffBalanceBoxR;
                        break;
                }
            }
            return mbox;
        }
    }
    /// <summary>
    /// Refreshes the balance group only for GameJJ1, Game16C and Game52C; every other game type
    /// falls through and nothing happens. It does not check game for null.
    /// </summary>
    internal void UpdateTotalBalanceGroupJJ()
    {
        switch (gameType)
        {
            case GameType.GameJJ1:
                game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                break;
            case GameType.Game16C:
                game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                break;
            case GameType.Game52C:
                game.GetComponent<Game52C>().UpdateTotalBalanceGroup();
                break;
        }
    }
    /// <summary>
    /// GetComponent runs on every read because no component is cached. Types other than TC1 and
    /// DOUBLE_CHANCE give null.
    /// </summary>
    public GameObject betSlotInfoUI
    {
        get
        {
            GameObject mbox = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        mbox = game.GetComponent<Game>().betSlotInfoUI;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        mbox = game.GetComponent<GameDC>().betSlotInfoUI;
                        break;
                }
            }
            return mbox;
        }
    }
    public GameObject betSlotInfoRUI
    {
        get
        {
            GameObject mbox = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        mbox = game.GetComponent<Game>().betSlotInfoRUI;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        mbox = game.GetComponent<GameDC>().betSlotInfoRUI;
                        break;
                }
            }
            return mbox;
        }
    }
    /// <summary>
    /// Does nothing when no game has been bound yet, so it can be called from the lobby.
    /// </summary>
    internal void StopGame()
    {
        if (gameInterface != null)
        {
            gameInterface.StopGame();
        }
    }
    /// <summary>
    /// Calls gameInterface with no null check, so it needs a game that has gone through
    /// AssignInterface.
    /// </summary>
    internal void UpdateRoomID(string roomID)
    {
        gameInterface.UpdateRoomID(roomID);
    }
    /// <summary>
    /// This sprite and the four sprite properties below it share one pattern: TC1 reads from Game,
    /// DOUBLE_CHANCE from GameDC, and every other case returns null.
    /// </summary>
    public Sprite redImg
    {
        get
        {
            Sprite r = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        r = game.GetComponent<Game>().redImg;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        r = game.GetComponent<GameDC>().redImg;
                        break;
                }
            }
            return r;
        }
    }
    /// <summary>
    /// Passes both arguments unchanged to the active game and skips the call when no game is bound.
    /// </summary>
    internal void UpdateGameTimer(int v, bool h)
    {
        if (gameInterface != null)
        {
            gameInterface.UpdateGameTimer(v, h);
        }
    }
    public Sprite greenImg
    {
        get
        {
            Sprite r = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        r = game.GetComponent<Game>().greenImg;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        r = game.GetComponent<GameDC>().greenImg;
                        break;
                }
            }
            return r;
        }
    }
    public Sprite redSelectedImg
    {
        get
        {
            Sprite r = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        r = game.GetComponent<Game>().redSelectedImg;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        r = game.GetComponent<GameDC>().redSelectedImg;
                        break;
                }
            }
            return r;
        }
    }
    public Sprite greenSelectedImg
    {
        get
        {
            Sprite r = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        r = game.GetComponent<Game>().greenSelectedImg;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        r = game.GetComponent<GameDC>().greenSelectedImg;
                        break;
                }
            }
            return r;
        }
    }
    public Sprite wonImg
    {
        get
        {
            Sprite r = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        r = game.GetComponent<Game>().wonImg;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        r = game.GetComponent<GameDC>().wonImg;
                        break;
                }
            }
            return r;
        }
    }
    //Reference to the total play info box
    public GameObject totalPlayInfoUI
    {
        // Like the other info-box accessors, this resolves only for TC1 and DOUBLE_CHANCE.
        get
        {
            GameObject mbox = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        mbox = game.GetComponent<Game>().totalPlayInfoUI;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        mbox = game.GetComponent<GameDC>().totalPlayInfoUI;
                        break;
                }
            }
            return mbox;
        }
    }
    public GameObject totalPlayInfoRUI
    {
        get
        {
            GameObject mbox = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.TC1:
                        mbox = game.GetComponent<Game>().totalPlayInfoRUI;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        mbox = game.GetComponent<GameDC>().totalPlayInfoRUI;
                        break;
                }
            }
            return mbox;
        }
    }
    /// <summary>
    /// Stops all three AudioManager sources at once, including the wheel spin source whose clip
    /// WaitForSceneLoad chooses.
    /// </summary>
    internal void StopAudio()
    {
        AudioManager.Instance.effectsAudioSource.Stop();
        AudioManager.Instance.musicAudioSource.Stop();
        AudioManager.Instance.wheelSpinSound.Stop();
    }

    //Reference to the info box.
    public GameObject infoPanel
    {
        // Unlike the other accessors, this covers every game type except NO_GAME, so the rules,
        // history and info buttons work in all games.
        get {

            GameObject r = null;
            if (game != null)
             {
                switch (gameType)
                {
                    case GameType.TC1:
                        r = game.GetComponent<Game>().infoPanel;
                        break;
                    case GameType.DOUBLE_CHANCE:
                    // TEZ1 has no case of its own and reads the panel from the GameDC component,
                    // so a TEZ1 prefab needs a GameDC component for this to work.
                    case GameType.TEZ1:
                        r = game.GetComponent<GameDC>().infoPanel;
                        break;
                    case GameType.GameS2W:
                        r = game.GetComponent<GameSpin>().infoPanel;
                        break;
                    case GameType.GameJJ1:
                        r = game.GetComponent<GameJoker>().infoPanel;
                        break;
                    case GameType.Game16C:
                        r = game.GetComponent<GameJoker16C>().infoPanel;
                        break;
                    case GameType.Game52C:
                        r = game.GetComponent<Game52C>().infoPanel;
                        break;
                    case GameType.RT1:
                        r = game.GetComponent<GameR>().infoPanel;
                        break;
                    case GameType.DC_AB1:
                        r = game.GetComponent<GameDC_AB>().infoPanel;
                        break;
                    case GameType.AB1:
                        r = game.GetComponent<GameAB>().infoPanel;
                        break;
                }
            }
            return r;
        }
    }
    /// <summary>
    /// Resolves only for Game16C; GameJJ1 and every other type return null. Unlike the accessors
    /// above, game is not checked before GetComponent.
    /// </summary>
    internal Sprite normalSpriteJJ
    {
        get
        {
            Sprite r = null;
            switch (gameType)
            {
                case GameType.GameJJ1:
                    break;
                case GameType.Game16C:
                    r = game.GetComponent<GameJoker16C>().normalSprite;
                    break;
            }
            return r;
        }
    }
    public void OnMinimizeButtonClick()
    {
        // The value 2 is the Win32 SW_SHOWMINIMIZED command, applied to the window that
        // GetActiveWindow reports for this thread. This only works on Windows, where user32.dll
        // exists.
        ShowWindow(GetActiveWindow(), 2);
    }

    // Static singleton property
    public static UIManager Instance { get { if (uiManager == null) { uiManager = FindObjectOfType<UIManager>(); } return uiManager; } }

    // Static variable to store our single instance.
    static UIManager uiManager;

    /// <summary>
    /// Hidden by LoadGame once a game has been shown.
    /// </summary>
    public GameObject frontPanel;

    public GameObject header;
    public GameObject login;
    public GameObject lobby;
    public GameObject gameLoader;
    /// <summary>
    /// The root object of the game now shown. OnDownloadSuccess sets it and SwitchGame destroys it.
    /// Nearly every accessor and dispatcher reads it, so while it is null most of them return null
    /// or do nothing.
    /// </summary>
    [HideInInspector]
    public GameObject game;
    public PasswordDialog passwordDialog;

    public GameObject lobbyTab;
    public Text lobbyText;
    public GameObject tripleChanceTab;
    public Text GameNameTxt;

    public Sprite tabEnableSprite;
    public Sprite tabDisableSprite;
    public Sprite pwdDisable;
    public Sprite pwdEnable;

    public GameObject keyBtn;

    public GameObject retryConPanel;
    public GameObject networkErrorPanel;
    public GameObject signupPanel;
    public GameObject bulletinBoard;
    public GameObject updateDialog;
    public GameObject winParticlePrefab;

    /// <summary>
    /// Three particle instances, one for each win section, that Init creates from
    /// winParticlePrefab. PlayWinPS moves them and replays them instead of creating new ones.
    /// </summary>
    [HideInInspector]
    public GameObject section1WinPS;
    [HideInInspector]
    public GameObject section2WinPS;
    [HideInInspector]
    public GameObject section3WinPS;

    public Texture2D cursor;

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int GetWindowThreadProcessId(
    System.Runtime.InteropServices.HandleRef handle, out int processId);


    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    [return:MarshalAs(UnmanagedType.Bool)]
    static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

    /// <summary>
    /// Bound to the Windows user32 library; OnMinimizeButtonClick is the only caller here.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);


    [DllImport("user32.dll")]
    static extern IntPtr GetActiveWindow();
    /// <summary>
    /// Decides whether SaveUser keeps the password. RemeberToggle flips it and Init resets it to
    /// false.
    /// </summary>
    public bool rememberMe = false;

    /// <summary>
    /// Set to true by WaitForSceneLoad once a game load begins.
    /// </summary>
    public bool GameActive =false;
    public InputType inputType = InputType.Mouse;

    private AsyncOperation sceneLoadAsync;

    public GameObject alertDialog;

    public GameObject popUpMsg;

    private string dataPath;

    public Text loginDateTxt;

    public Text[] gameVersion;
    /// <summary>
    /// dataPath is built before Init runs. Init runs in Awake, so LoadUser needs the "Main Camera"
    /// object with its LoginController to exist already when the scene starts.
    /// </summary>
    void Awake()
    {
        dataPath = Application.dataPath + "/Data.json";
        Init();
    }

    public void ShowBalanceCoinAnim()
    {
        header.GetComponent<Header>().ShowBalanceAnim();
    }

    /// <summary>
    /// Resets the shell to its logged-out look: header, loader and update dialog hidden, password
    /// panel normal, remember-me off. It then restores any saved login and builds the three win
    /// particle objects.
    /// </summary>
    public void Init()
    {
        header.SetActive(false);
        passwordDialog.EnablePanel(false, PassPanelState.NORMAL);
        gameLoader.SetActive(false);
        signupPanel.GetComponent<Signup>().Init();
        updateDialog.SetActive(false);
        login.GetComponent<Login>().rememberMe.isOn = false;
        rememberMe = false;

        // LoadUser can fill the name and password fields and turn rememberMeT on, even though
        // rememberMe was just set to false above.
        LoadUser();
        // These are created once here. Calling Init again would create three more and lose track
        // of the earlier ones.
        section1WinPS = Instantiate(winParticlePrefab);
        section2WinPS = Instantiate(winParticlePrefab);
        section3WinPS = Instantiate(winParticlePrefab);

        section1WinPS.SetActive(false);
        section2WinPS.SetActive(false);
        section3WinPS.SetActive(false);
    }

    /// <summary>
    /// Writes "V " and the application version into every Text in gameVersion; an empty array
    /// leaves nothing to update.
    /// </summary>
    private void UpdateGameVersion()
    {
        foreach(Text t in gameVersion)
        {
            t.text = "V " + Application.version;
        }
    }

    public void UpdateUserName(string uName)
    {
        header.GetComponent<Header>().UpdateUserName(uName);
    }
    public void UpdateBalance(int bal)
    {
        header.GetComponent<Header>().UpdateBalance(bal);
    }
    /// <summary>
    /// Subscribes OnDownloadSuccess to the asset loader. Without this, a finished bundle download
    /// would never reach LoadGame.
    /// </summary>
    void Start()
    {
        
        UpdateGameVersion();
        AssetLoader.Instance.onDownloadSuccess += OnDownloadSuccess;
    }

    /// <summary>
    /// Saves one comma-joined string: name, then the password only when rememberMe is on, then "1"
    /// or "0". For example "user,secret,1" or "user,,0".
    /// </summary>
    public void SaveUser()
    {
        LoginController loginController = GameObject.Find("Main Camera").GetComponent<LoginController>();

        string toSave = loginController.nameInput.text + "," + (rememberMe ? loginController.passInput.text : string.Empty) + "," + (rememberMe?"1":"0");
        print("Saving Data : " + loginController.nameInput.text);
        // The key joins the application identifier and version, so after a version change LoadUser
        // finds no entry and clears all prefs.
        PlayerPrefs.SetString(Application.identifier + string.Empty + Application.version, toSave);
    }

    /// <summary>
    /// Reads back the string written by SaveUser, under the same identifier-plus-version key.
    /// </summary>
    public void LoadUser()
    {
        Debug.Log(Application.identifier + string.Empty + Application.version);
        if(PlayerPrefs.HasKey(Application.identifier + string.Empty + Application.version))
        {
            LoginController loginController = GameObject.Find("Main Camera").GetComponent<LoginController>();
            string loadedData = PlayerPrefs.GetString(Application.identifier + string.Empty + Application.version);
            string[] splittedData = loadedData.Split(',');

            // The last field is the remember flag. Reading from the end keeps the layout right
            // even when the password itself holds commas.
            bool remember = splittedData[splittedData.Length - 1] == "1"; 
                
            if (remember)
            {
                loginController.nameInput.text = splittedData[0];
                // Joins every field between the first and the last. For "user,pa,ss,1" the split
                // gives four parts, so Join starts at index 1 and takes 2 parts, which rebuilds
                // the password "pa,ss".
                loginController.passInput.text = string.Join(",", splittedData, 1, splittedData.Length - 2);
                rememberMeT.isOn = true;
            }else
            {
                loginController.nameInput.text = string.Empty;
                loginController.passInput.text = string.Empty;
                rememberMeT.isOn = false;
            }
        }else
        {
            rememberMeT.isOn = false;
            // With no entry for this version, every PlayerPrefs key is deleted, including keys
            // that other code may have stored.
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Reports the active game's gameTimeR, or 0 while no game is bound.
    /// </summary>
    internal int gameTime
    {
        get
        {
            if (gameInterface != null)
            {
                return gameInterface.gameTimeR;
            }
            return 0;
        }
    }

    public Toggle rememberMeT;
    /// <summary>
    /// Flips rememberMe and sets the Login screen's toggle to match. It does not touch rememberMeT.
    /// </summary>
    public void RemeberToggle()
    {

        if (rememberMe)
        {
            login.GetComponent<Login>().rememberMe.isOn = false;
            rememberMe = false;
        }
        else
        {
            login.GetComponent<Login>().rememberMe.isOn = true;
            rememberMe = true;
        }
    }

    void Update()
    {
        // While both C and L are held, this runs every frame and deletes the PlayerPrefs key "PJ"
        // plus the version.
        if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L))
        {
            PlayerPrefs.DeleteKey("PJ" + Application.version);
        }
        if ((sceneLoadAsync != null) && !sceneLoadAsync.isDone)
        {
            float progress = Mathf.Clamp(sceneLoadAsync.progress / 0.9f, 0, 1);

            gameLoader.GetComponent<GenericLoader>().SetProgress(progress);
        }
    }
    void InitSlotInfo()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.TC1:
                    game.GetComponent<Game>().InitSlotInfo();
                    break;
                case GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().InitSlotInfo();
                    break;
            }
        }

    }

    void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            int randomChip = secRandBetChips[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() => RandBet(section, randomChip, randButton));
        }

    }
    void RandBet(int section, int randomChip, Button button)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.TC1:
                    game.GetComponent<Game>().RandBet(section, randomChip, button);
                    break;
                case GameType.GameS2W:
                    game.GetComponent<GameSpin>().RandBet(section, randomChip, button);
                    break;
                case GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().RandBet(section, randomChip, button);
                    break;
            }
        }

    }

    /// <summary>
    /// Passes the clear action to six of the game types; RT1, Game52C, AB1, TEZ1 and NO_GAME ignore
    /// it.
    /// </summary>
    public void OnClearLeftRandom()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.TC1:
                    game.GetComponent<Game>().OnClearLeftRandom();
                    break;
                case GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().OnClearLeftRandom();
                    break;
                case GameType.GameS2W:
                    game.GetComponent<GameSpin>().OnClearLeftRandom();
                    break;
                case GameType.GameJJ1:
                    game.GetComponent<GameJoker>().OnClearLeftRandom();
                    break;
                case GameType.Game16C:
                    game.GetComponent<GameJoker16C>().OnClearLeftRandom();
                    break;
                case GameType.DC_AB1:
                    game.GetComponent<GameDC_AB>().OnClearLeftRandom();
                    break;

            }
        }

    }

    /// <summary>
    /// Only TC1 handles the right-hand clear; for every other game type this does nothing.
    /// </summary>
    public void OnClearRightRandom()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.TC1:
                    game.GetComponent<Game>().OnClearRightRandom();
                    break;

            }
        }
    }

    /// <summary>
    /// Login and lobby are set separately, and the Login background holder follows enableLogin.
    /// </summary>
    public void RestLoginAndLobby(bool enableLogin, bool enableLobby)
    {
        EnableLogin(enableLogin);

        EnableLobby(enableLobby);
        login.GetComponent<Login>().EnableBtnHolderBg(enableLogin);
    }

    public void EnableLogin(bool enable)
    {
        login.SetActive(enable);
    }
    public void EnableLobby(bool enable)
    {
        lobby.SetActive(enable);
    }

    public void EnableHeader(bool enable)
    {
        header.SetActive(enable);
    }

    /// <summary>
    /// GameJJ1 has an empty case and returns null; only Game16C and Game52C give a sprite. Callers
    /// for other games must handle null.
    /// </summary>
    public Sprite normalSprite
    {
        get
        {
            Sprite r = null;
            switch (gameType)
            {
                case GameType.GameJJ1:
                    break;
                case GameType.Game16C:
                    r = game.GetComponent<GameJoker16C>().normalSprite;
                    break;
                case GameType.Game52C:
                    r = game.GetComponent<Game52C>().normalSprite;
                    break;
            }
            return r;
        }
    }
    public Sprite betSprite
    {
        get
        {
            Sprite r = null;
            switch (gameType)
            {
                case GameType.GameJJ1:
                    break;
                case GameType.Game16C:
                    r = game.GetComponent<GameJoker16C>().betSprite;
                    break;
                case GameType.Game52C:
                    r = game.GetComponent<Game52C>().betSprite;
                    break;
            }
            return r;
        }
    }

    /// <summary>
    /// The timer title shown in GameNameTxt when a game tab opens. TEZ1 and NO_GAME have no entry
    /// and give null.
    /// </summary>
    string GameName()
    {
        string str = null;
        switch (gameType)
        {
            case GameType.GameS2W:
                str = "SPIN2WIN TIMER";
                break;
            case GameType.TC1:
                str = "TRIPLE CHANCE TIMER";
                break;
            case GameType.DOUBLE_CHANCE:
                str = "DOUBLE CHANCE TIMER";
                break;
            case GameType.GameJJ1:
                str = "JEETO JOKER TIMER";
                break;
            case GameType.Game16C:
                str = "16 CARDS TIMER";
                break;
            case GameType.Game52C:
                str = "52 CARDS TIMER";
                break;
            case GameType.RT1:
                str = "JEETO VIP 36 TIMER";
                break;
            case GameType.DC_AB1:
                str = "DOUBLE CHANCE PRO TIMER";
                break;
            case GameType.AB1:
                str = "ANDAR BAHAR TIMER";
                break;
        }
        return str;
    }
    /// <summary>
    /// Restyles the shell for the lobby (lobby=true) or for the current game (lobby=false). The
    /// branch depends on gameType, so that must already be set, as it is after LoadGame. In lobby
    /// mode the password key button is turned on; in game mode it is turned off and the header is
    /// told which game is showing.
    /// </summary>
    public void SwitchTab(bool lobby)
    {
        switch (gameType)
        {
            case GameType.TC1:
                // Only this branch switches the Game component's right panel back to index 0,
                // shows the header logo and changes the lobby text colour. The other branches hide
                // or show lobbyText instead.
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);

                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    header.GetComponent<Header>().ToggleLoobyFontOpacity(false);
                    header.GetComponent<Header>().logo.SetActive(false);
                    lobbyText.color = new Color32(73, 29, 1, 255);
                    EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyText.color = new Color32(68, 48, 11, 255);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    GameNameTxt.text = GameName();

                    // Needs the Game component with its rightPanel and a tripleNumberPanelSwitch;
                    // any other prefab would fail here.
                    game.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
                    header.GetComponent<Header>().ToggleLoobyFontOpacity(true);
                    EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                    header.GetComponent<Header>().logo.SetActive(true);
                    // Puts the logo at a fixed local spot and at unit scale each time, undoing any
                    // change made while in the lobby.
                    header.GetComponent<Header>().logo.transform.localPosition = new Vector3(-265, -20, 0);
                    header.GetComponent<Header>().logo.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            case GameType.GameS2W:

                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);

                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    // For GameS2W the first two header children are toggled directly: both show
                    // inside the game and only the first shows in the lobby.
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                }
                else
                {
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(true);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    GameNameTxt.text = GameName();
                    // Goes through the static uiManager field rather than this instance, so it
                    // relies on Instance having been read once to fill that field.
                    uiManager.EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                    header.GetComponent<Header>().logo.SetActive(false);
                }
                break;
            // These three types share one layout, the same one TC1 uses apart from the right panel
            // switch and the text colours.
            case GameType.DOUBLE_CHANCE:
            case GameType.DC_AB1:
            case GameType.AB1:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);

                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    GameNameTxt.text = GameName();
                    EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                    header.GetComponent<Header>().logo.SetActive(true);
                    header.GetComponent<Header>().logo.transform.localPosition = new Vector3(-265, -20, 0);
                    header.GetComponent<Header>().logo.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            // In the lobby the bulletin board is not re-enabled here, unlike in the TC1, GameS2W
            // and DOUBLE_CHANCE branches.
            case GameType.GameJJ1:
                if (lobby)
                {

                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                    header.GetComponent<Header>().logo.SetActive(false);
                }
                else
                {
                    uiManager.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    GameNameTxt.text = GameName();

                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;
            case GameType.Game16C:
            case GameType.Game52C:
                if (lobby)
                {

                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                    header.GetComponent<Header>().logo.SetActive(false);
                }
                else
                {
                    uiManager.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    GameNameTxt.text = GameName();
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;
            case GameType.RT1:
                if (lobby)
                {

                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                }
                else
                {
                    uiManager.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    GameNameTxt.text = GameName();

                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;
        }
    }

    /// <summary>
    /// Both tab helpers share the two tab sprites: the enabled sprite marks the selected tab and
    /// the disabled sprite the other.
    /// </summary>
    public void SwapLobbyTabSprite(bool enable)
    {
        lobbyTab.GetComponent<Image>().sprite = enable ? tabEnableSprite : tabDisableSprite;
    }
    public void SwapTCTabSprite(bool enable)
    {
        tripleChanceTab.GetComponent<Image>().sprite = enable ? tabEnableSprite : tabDisableSprite;
    }

    /// <summary>
    /// The info forwarders below only check game. infoPanel is null for NO_GAME, so these calls
    /// need a game type that infoPanel maps.
    /// </summary>
    public void OnRulesPressed()
    {
        if (game != null)
        {
            infoPanel.GetComponent<InfoPanel>().OnRulesPressed();

        }
    }
    public void OnPayCheckPressed()
    {
        if (game != null)
        {
            infoPanel.GetComponent<InfoPanel>().OnPayCheckPressed();
        }
    }
    public void OnHistoryPressed()
    {
        if (game != null)
        {
            infoPanel.GetComponent<InfoPanel>().OnHistoryPressed();
        }
    }
    public void OnInfoPressed()
    {
        if (game != null)
        {
            infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
        }
    }
    public void OnCloseInfoDialog()
    {
        if (game != null)
        {
            infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
        }
    }

    public void PopulatePaySlip(ISFSArray betPaySlips, int section)
    {
    }

    /// <summary>
    /// The sprite and the interactable flag change together, so the key button never looks enabled
    /// while it cannot be clicked.
    /// </summary>
    public void EnablePasswordButton(bool enable)
    {
        if (enable)
        {
            keyBtn.GetComponent<Image>().sprite = pwdEnable;
        }
        else
        {
            keyBtn.GetComponent<Image>().sprite = pwdDisable;
        }
        keyBtn.GetComponent<Button>().interactable = enable;

    }

    /// <summary>
    /// Ignored when no game is bound; otherwise the button type and state go to the game unchanged.
    /// </summary>
    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        if (gameInterface != null)
        {
            gameInterface.EnablePlayButton(bttonType, enable);
        }
    }


    /// <summary>
    /// Starts a game change. The loader is shown first, then the old game is destroyed, and
    /// WaitForSceneLoad goes on with the new type.
    /// </summary>
    public void SwitchGame(GameType gameType)
    {
        gameLoader.SetActive(true);
        // Destroy takes effect at the end of the frame; the game field still points at the old
        // object until OnDownloadSuccess replaces it.
        if (game != null)
            Destroy(game);

        // Gives the loader a starting value between 0.17 and 0.3 before the download coroutine
        // raises it further.
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.17f, 0.3f);
        StartCoroutine(WaitForSceneLoad(gameType));
    }

    /// <summary>
    /// Handles the asset loader's success event. The object it receives becomes the game unless the
    /// "Game90" scene, which WaitForSceneLoad uses for TC1, is loaded.
    /// </summary>
    public void OnDownloadSuccess(GameObject game)
    {
        Debug.Log("OnDownloadSuccess: " + game);

        Scene s = SceneManager.GetSceneByName("Game90");

        if (s.isLoaded)
        {
            GameObject[] rootObjs = s.GetRootGameObjects();

            // Scans the Game90 root objects. Each root that has a Canvas and at least one child
            // replaces the argument with its first child, so when several match, the last one
            // wins.
            foreach (GameObject obj in rootObjs)
            {
                Canvas c = obj.GetComponent<Canvas>();
                if (c != null)
                {
                    if (obj.transform.childCount > 0)
                    {
                        Debug.Log("obj: " + obj.transform.GetChild(0).gameObject.name);

                        game = obj.transform.GetChild(0).gameObject;

                    }
                }
            }
        }
        // Only now is the field set, and LoadGame reads it for every step after this.
        this.game = game;
        StartCoroutine(LoadGame());
    }

    /// <summary>
    /// Attaches the new game to the main UI and prepares it. It waits two seconds and only then
    /// hides the loader, shows the game tab and asks the server for a spawn.
    /// </summary>
    IEnumerator LoadGame()
    {
        // Needs an object named "Canvas" in the active scenes; Find returns null otherwise and the
        // next line fails.
        game.transform.SetParent(GameObject.Find("Canvas").transform);
        // Zero offsets make the rect's edges meet its anchors, so with stretched anchors the game
        // fills the Canvas.
        game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        game.transform.GetComponent<RectTransform>().transform.position = new Vector3(0, 0, 0);
        game.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // Setting the world position above moves the rect and changes its offsets, so they are set
        // back to zero here to fill the parent again.
        game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        // AssignInterface has to run before InitGame, because InitGame calls gameInterface and
        // would fail on null or reach the previous game.
        AssignInterface();
        InitGame(string.Empty);
        game.SetActive(true);
        // The first sibling is drawn first, so the header and dialogs that are later siblings
        // under Canvas draw over the game.
        game.transform.SetAsFirstSibling();
        // The loader stays on screen for these two seconds while the game initialises behind it.
        yield return new WaitForSeconds(2.0f);

        gameLoader.SetActive(false);
        frontPanel.SetActive(false);
        GameController gameController = GameObject.Find("Main Camera").GetComponent<GameController>();

        // Restyles the header and tabs for the game that just loaded, using the gameType set in
        // WaitForSceneLoad.
        SwitchTab(false);
        gameController.AddListener();
        // Listeners are added before the spawn request is sent, so any reply to it finds a
        // handler.
        gameController.SendSpawnRequest();
        Debug.Log("Game Created");
    }

    /// <summary>
    /// Binds gameInterface to the component type that matches gameType on the loaded object. For
    /// NO_GAME nothing is assigned and the previous binding stays.
    /// </summary>
    void AssignInterface()
    {
        switch (gameType)
        {
            case GameType.TC1:
                gameInterface = new Game();
                gameInterface = game.GetComponent<Game>();
                break;
            case GameType.GameS2W:
                gameInterface = new GameSpin();
                gameInterface = game.GetComponent<GameSpin>();
                break;
            case GameType.DOUBLE_CHANCE:
                gameInterface = new GameDC();
                gameInterface = game.GetComponent<GameDC>();
                break;
            case GameType.GameJJ1:
                gameInterface = new GameJoker();
                gameInterface = game.GetComponent<GameJoker>();
                break;
            case GameType.Game16C:
                gameInterface = new GameJoker16C();
                gameInterface = game.GetComponent<GameJoker16C>();
                break;
            case GameType.Game52C:
                gameInterface = new Game52C();
                gameInterface = game.GetComponent<Game52C>();
                break;
            case GameType.RT1:
                gameInterface = new GameR();
                gameInterface = game.GetComponent<GameR>();
                break;
            case GameType.DC_AB1:
                gameInterface = new GameDC_AB();
                gameInterface = game.GetComponent<GameDC_AB>();
                break;
            case GameType.AB1:
                gameInterface = new GameAB();
                gameInterface = game.GetComponent<GameAB>();
                break;
            case GameType.TEZ1:
                gameInterface = new GameTez();
                gameInterface = game.GetComponent<GameTez>();
                break;
        }
    }

    /// <summary>
    /// The game ID passed through is empty when called from LoadGame.
    /// </summary>
    void InitGame(string gameID)
    {
        gameInterface.Init(gameID);
    }

    /// <summary>
    /// Picks a bundle name, a scene name and a wheel spin clip for the requested type, records the
    /// type, and then waits for AssetLoader's download coroutine.
    /// </summary>
    IEnumerator WaitForSceneLoad(GameType gameType)
    {
        string sceneName = string.Empty;
        string assetBundleName = string.Empty;

        switch (gameType)
        {
            case GameType.GameS2W:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipSTW;
                assetBundleName = "stw1";
                sceneName = "GameS2W";
                break;
            case GameType.TC1:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
                assetBundleName = "tc1";
                sceneName = "Game90";
                break;
            case GameType.DOUBLE_CHANCE:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
                assetBundleName = "dc1";
                sceneName = "GameDC";
                break;
            case GameType.GameJJ1:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj1";
                sceneName = "GameJJ_PS";
                break;
            case GameType.Game16C:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj2";
                sceneName = "Game16C";
                break;
            case GameType.Game52C:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "fc1";
                sceneName = "Game52C";
                break;
            case GameType.RT1:
                assetBundleName = "rt1";
                sceneName = "GameR";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;
            case GameType.DC_AB1:
                assetBundleName = "dc_ab1";
                sceneName = "GameDC_AB";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;
            case GameType.AB1:
                assetBundleName = "ab1";
                sceneName = "GameAB";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;
            // TEZ1 sets no wheel spin clip, so the clip chosen by the last game that set one stays
            // in place.
            case GameType.TEZ1:
                assetBundleName = "tez1";
                sceneName = "GameTez";
                break;
        }

        // gameType changes here, before the download ends. Accessors called during the load
        // already branch on the new type while game may be null.
        GameActive = true;
        this.gameType = gameType;
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.3f, 0.8f);
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.8f, 1.0f);
        // For NO_GAME both names stay empty and are passed to DownloadAsset as they are.
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset(assetBundleName, sceneName, false));
    }

    /// <summary>
    /// Moves the current game under each Canvas root of the named scene and then unloads it.
    /// Unloading destroys the scene's objects, so the game goes with it.
    /// </summary>
    public void UnloadGameScene(string sceneName)
    {
        Scene s = SceneManager.GetSceneByName(sceneName);

        if (s.isLoaded)
        {
            GameObject[] rootObjs = s.GetRootGameObjects();

            foreach (GameObject obj in rootObjs)
            {
                Canvas c = obj.GetComponent<Canvas>();
                if (c != null)
                {
                    // If several Canvas roots exist, the game ends up under the last one visited.
                    game.transform.SetParent(c.transform);
                }
            }
            SceneManager.UnloadSceneAsync(s);
        }
    }

    /// <summary>
    /// Forwarded only when a game is bound; in the lobby with nothing loaded the call is ignored.
    /// </summary>
    internal void ClearGame()
    {
        if (gameInterface != null)
        {
            gameInterface.ClearGame();
        }
    }

    public void UpdateStatusMsg(string msg)
    {
        if (gameInterface != null)
        {
            gameInterface.UpdateStatusMsg(msg);

        }
    }
    /// <summary>
    /// The getter falls back to 0 with no game, but the setter writes straight to gameInterface and
    /// needs a bound game.
    /// </summary>
    public int curChip
    {
        get
        {
            if (gameInterface != null)
            {
                return gameInterface.curChip;
            }
            return 0;
        }
        internal set
        {
            gameInterface.curChip = value;
        }
    }
    /// <summary>
    /// Sets the message text before activating the dialog, so it appears with the new text.
    /// </summary>
    public void ShowAlertDialog(string message)
    {
        alertDialog.GetComponent<AlertDialog>().SetText(message);
        alertDialog.SetActive(true);
    }

    /// <summary>
    /// Index 1, 2 or 3 picks one of the three reused particle objects and plays it at the parent's
    /// position. Any other index does nothing.
    /// </summary>
    public void PlayWinPS(Transform parent, int index)
    {
        switch (index)
        {
            case 1:
                section1WinPS.SetActive(true);
                section1WinPS.transform.position = parent.transform.position;
                section1WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 2:
                section2WinPS.SetActive(true);
                section2WinPS.transform.position = parent.transform.position;
                section2WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 3:
                section3WinPS.SetActive(true);
                section3WinPS.transform.position = parent.transform.position;
                section3WinPS.GetComponent<ParticleSystem>().Play();
                break;
        }
    }

    /// <summary>
    /// Updates the shared header before the game sees the data. A balance of 0 or less turns off
    /// the key button, and the close-game button needs at least 5 on the timer: 4 disables it and 5
    /// enables it.
    /// </summary>
    internal void UpdateInitResponse(string uName, int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted)
    {
        UpdateBalance(balance);
        UpdateUserName((uName).ToString());

        if (balance <= 0)
        {
            EnablePasswordButton(false);
        }

        if (gameTime < 5)
        {
            header.GetComponent<Header>().EnableCloseGameBtn(false);
        }else
        {
            header.GetComponent<Header>().EnableCloseGameBtn(true);
        }
        // Passes every field except uName to the game; the name goes only to the header.
        gameInterface.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted);
    }

    /// <summary>
    /// This forwarder and the response handlers after it hand server data to the bound game
    /// unchanged and do not check for null. They may only run after AssignInterface.
    /// </summary>
    internal void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        gameInterface.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinA, spinHistory, bal, gID, powerSpinM, powerSpinV);
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateCheckNetworkResponse(cmd, obj);
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        gameInterface.UpdateBettingResponse(dt, bal, betInplay);
    }

    internal void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        gameInterface.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr);
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        gameInterface.UpdateClearResponse(bal, betInplay);
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateStopResponse(cmd, obj);
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        gameInterface.UpdateBonusResponse(powerMode, powerValue);
    }

    /// <summary>
    /// Turns the close-game button back on at every reset, undoing the gameTime check in
    /// UpdateInitResponse, before the game gets the new room and time.
    /// </summary>
    public void UpdateResetResponse(string roomID, int gameTime)
    {
        header.GetComponent<Header>().EnableCloseGameBtn(true);
        gameInterface.UpdateResetResponse(roomID, gameTime);
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateHistoryResponse(cmd, obj);
    }

    public void UpdateBetSavedResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateBetSavedResponse(cmd, obj);
    }

    public void UpdateClaimTicketResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateClaimTicketResponse(cmd, obj);
    }

    public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateAutoClaimResponse(cmd, obj);
    }
    internal void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        gameInterface.UpdateClrMbResponse(undobets, bal, betInplay);
    }

    public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateClaimTodayTicketResponse(cmd, obj);
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateNotClaimedResponse(cmd, obj);
    }
    public void UpdateDeleteResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateDeleteResponse(cmd, obj);
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        gameInterface.UpdateRebetResponse(seatsChipsArr, bal, betInplay);
    }

    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        gameInterface.UpdateClrSbResponse(bal, seatNo, lastBet, betInplay);
    }

    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        gameInterface.UpdateBetArrResponse(bets, betInplay, bal);
    }

    public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
    {
        gameInterface.UpdateRandomBetResponse(betsArray, bal, betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdatePaySlipResponse(cmd, obj);
    }

    public void UpdateBetResponse(int bal, int betInplay)
    {
        gameInterface.UpdateBetResponse(bal, betInplay);
    }

    public void UpdateBetNotSavedResponse(int bal)
    {
        gameInterface.UpdateBetNotSavedResponse(bal);
    }

    public void UpdateStopBettingResponse()
    {
        gameInterface.UpdateStopBettingResponse();
    }

    /// <summary>
    /// Shows the text in the first child's Text component and hides the popup two seconds later.
    /// </summary>
    public void ShowMsgPopUp(string data)
    {
        popUpMsg.SetActive(true);
        popUpMsg.transform.GetChild(0).GetComponent<Text>().text = data;
        // Invoke looks up the method by its name string, so renaming hideMsgPopUp stops the popup
        // from hiding and gives no compile error. Each call schedules its own hide.
        Invoke("hideMsgPopUp", 2.0f);
    }

    void hideMsgPopUp()
    {
        popUpMsg.SetActive(false);
    }

    /// <summary>
    /// Only shows the dialog; Init is what hides it again.
    /// </summary>
    public void ShowUpdateDialog()
    {
        updateDialog.SetActive(true);
    }
}
