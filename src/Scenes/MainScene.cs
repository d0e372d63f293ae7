/*
 * Builds the boot scene entirely in code. It first creates the singleton objects and managers as
 * separate roots, then a "Canvas" root holding every boot-time screen. For each screen it adds the
 * components, stores the pieces in the fields of UIManager, LoginController, Header, GameSummary
 * and the others, and adds the button listeners. Most screens are built active, wired, then
 * deactivated. The helpers at the bottom (Child, Add, Label, NewButton, Board, NewInfoPanel) are
 * shared with the game scene builders through `using static MainScene`, so their child order and
 * names are relied on there too.
 */
using Galnevio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The boot scene "Main": the controllers on "Main Camera", the managers, and the "Canvas" with the
/// login, lobby, header, dialogs and report screen.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Parallel arrays: index i gives a lobby button named rooms[i] that shows roomTitles[i]. The
    /// loop below runs over rooms.Length and indexes roomTitles with the same i, so a new room
    /// needs an entry in both arrays at the same position. If roomTitles is shorter, Build throws
    /// IndexOutOfRangeException.
    /// </summary>
    static readonly string[] rooms = { "TC1", "DC1", "JJ1", "SC1", "FC1", "RT1", "STW1", "AB1", "ABC1" };
    static readonly string[] roomTitles = { "TRIPLE CHANCE", "DOUBLE CHANCE", "JEETO JOKER", "16 CARDS", "52 CARDS", "JEETO VIP 36", "SPIN 2 WIN", "DOUBLE CHANCE PRO", "ANDAR BAHAR" };

    /// <summary>
    /// Each call creates new root objects, so a second call in the same scene builds a second set
    /// of every manager and screen.
    /// </summary>
    public static void Build()
    {
        // Created first: the Awake and OnEnable of the others use EventSystem.current and SFSConnect.Instance.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("SFSConnect").AddComponent<SFSConnect>();
        // One clip a roulette number, 0 to 37 (AudioManager.PlayNumberSounds); blank here.
        new GameObject("AudioManager").AddComponent<AudioManager>().numberClips = new AudioClip[38];
        new GameObject("AssetLoader").AddComponent<AssetLoader>();
        GameObject mainCamera = new GameObject("Main Camera");
        // The login controller shares the "Main Camera" object with GameController. It is kept in
        // a local because the login and message box sections below fill its fields.
        LoginController loginController = mainCamera.AddComponent<LoginController>();
        mainCamera.AddComponent<GameController>();
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        // The input the games are played by, as the scene's inspector value: INPUT_TYPE when set and not empty, else Mouse.
        string inputType = System.Environment.GetEnvironmentVariable("INPUT_TYPE");
        // Enum.Parse is case-sensitive and throws ArgumentException for a value that is not an
        // InputType name or number. For example, "Mouse" parses, but "mouse" stops the whole
        // Build. A numeric string such as "1" is accepted as the member with that value.
        if (!string.IsNullOrEmpty(inputType))
            ui.inputType = System.Enum.Parse<InputType>(inputType);

        // The templates are parked under an inactive root, so they stay inactive in the hierarchy
        // while still being usable as sources to clone. This holds for the win particle here and
        // the report row at the end.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        ui.winParticlePrefab = Child(prefabs, "WinParticle");
        ui.winParticlePrefab.AddComponent<ParticleSystem>();

        GameObject canvasObj = new GameObject("Canvas");
        canvasObj.AddComponent<Canvas>();
        // GameManager sits on the canvas root itself, so it is active for the whole boot scene
        // while the child screens are switched on and off.
        canvasObj.AddComponent<GameManager>();
        Transform canvas = canvasObj.transform;

        ui.frontPanel = Child(canvas, "FrontPanel");
        // The front panel's version text is collected into ui.gameVersion together with the
        // lobby's.
        Text frontVersion = Label(ui.frontPanel.transform, "Version", string.Empty);

        // Login
        GameObject loginObj = Child(canvas, "Login");
        Login login = loginObj.AddComponent<Login>();
        InputField userName = Add<InputField>(loginObj.transform, "UserName");
        InputField password = Add<InputField>(loginObj.transform, "Password");
        Toggle rememberMe = Add<Toggle>(loginObj.transform, "RememberMe");
        Label(rememberMe.transform, "Label", "Remember me");
        Button loginButton = NewButton(loginObj.transform, "LoginButton", "LOGIN");
        Button signUpButton = NewButton(loginObj.transform, "SignUpButton", "SIGN UP");
        Text loginError = Label(loginObj.transform, "ErrorText", string.Empty);
        GameObject loader = Child(loginObj.transform, "Loader");
        loader.AddComponent<Animator>();
        loader.SetActive(false);
        // With Explicit mode, only the down link is set; up, left and right stay null, so those
        // keys do not move from these fields. Down goes from the user name to the password and
        // then to the login button.
        userName.navigation = Down(password);
        password.navigation = Down(loginButton);

        login.loader = loader;
        login.loginButton = loginButton;
        // Login and LoginController are handed the same user name field and login button, so both
        // components act on one set of controls.
        login.usernameField = userName;
        login.rememberMe = rememberMe;
        ui.login = loginObj;
        ui.rememberMeT = rememberMe;
        loginController.nameInput = userName;
        loginController.passInput = password;
        loginController.loginButton = loginButton;
        loginController.loginErrorTxt = loginError;
        // The toggle's new value is ignored; UIManager.RemeberToggle is called on every change.
        rememberMe.onValueChanged.AddListener(on => ui.RemeberToggle());
        loginButton.onClick.AddListener(loginController.OnLoginButtonClick);
        signUpButton.onClick.AddListener(login.OnSignUp);

        // Lobby: child 0 holds the telegram link as its child 1 (LobbyCS.Start).
        GameObject lobbyObj = Child(canvas, "Lobby");
        LobbyCS lobby = lobbyObj.AddComponent<LobbyCS>();
        Transform footer = Child(lobbyObj.transform, "Footer").transform;
        Text lobbyVersion = Label(footer, "Version", string.Empty);
        Child(footer, "Telegram");
        lobby.gameButtons = new GameObject[rooms.Length];
        for (int i = 0; i < rooms.Length; i++)
        {
            // The room code is copied into a local inside the loop body so each listener captures
            // its own value. Capturing i instead would give every button the final value,
            // rooms.Length, and an out-of-range index.
            string room = rooms[i];
            Button b = NewButton(lobbyObj.transform, room, roomTitles[i]);
            b.onClick.AddListener(() => lobby.gamePlayBtnPressed(room));
            lobby.gameButtons[i] = b.gameObject;
        }
        GameObject bulletinBoard = Child(lobbyObj.transform, "BulletinBoard");
        bulletinBoard.AddComponent<BulletinBoard>();
        ui.bulletinBoard = bulletinBoard;
        ui.lobby = lobbyObj;
        // The two version labels are gathered here, after both the front panel and the lobby
        // footer exist.
        ui.gameVersion = new Text[] { frontVersion, lobbyVersion };
        lobbyObj.SetActive(false);

        // Header: its children 0 and 1 are the lobby and game tabs (UIManager.SwitchTab).
        GameObject headerObj = Child(canvas, "Header");
        Header header = headerObj.AddComponent<Header>();
        Transform h = headerObj.transform;
        header.lobbyTab = NewButton(h, "LobbyTab", "LOBBY");
        // The game tab is given an empty string rather than null, so NewButton still creates its
        // child 0 text. UIManager gets that text through ui.GameNameTxt below to show the current
        // game's name.
        header.tcTab = NewButton(h, "GameTab", string.Empty);
        header.usernameTxt = Label(h, "UserName", string.Empty);
        header.balance = Child(h, "Balance");
        header.balTxt = Label(header.balance.transform, "Label", "BALANCE");
        header.balChipTxt = Label(header.balance.transform, "Chips", string.Empty);
        header.amuseTxt = Label(h, "AmuseText", "FOR AMUSEMENT ONLY");
        // Icon buttons built with null text have no child, so GetChild(0) on them would throw;
        // only the two tabs are read that way.
        header.closeGameBtn = NewButton(h, "CloseGameButton", null);
        header.keyBtn = NewButton(h, "KeyButton", null);
        header.exitBtn = NewButton(h, "ExitButton", null);
        header.minBtn = NewButton(h, "MinimizeButton", null);
        // Header.Awake adds the mute listener itself.
        header.muteButton = NewButton(h, "MuteButton", null);
        // Kept in a local because its listener needs the GameSummary that is created only in the
        // report section at the end.
        Button reportButton = NewButton(h, "ReportButton", null);
        header.lobbyTab.onClick.AddListener(header.OnSelectLobby);
        header.tcTab.onClick.AddListener(header.OnSelectTC);
        header.closeGameBtn.onClick.AddListener(header.CloseTripleChance);
        header.keyBtn.onClick.AddListener(header.OnPasswordChange);
        header.exitBtn.onClick.AddListener(header.CloseLobby);
        header.minBtn.onClick.AddListener(ui.OnMinimizeButtonClick);
        ui.header = headerObj;
        ui.lobbyTab = header.lobbyTab.gameObject;
        // This relies on NewButton putting the Text as child 0 whenever its text is not null.
        ui.lobbyText = header.lobbyTab.transform.GetChild(0).GetComponent<Text>();
        ui.tripleChanceTab = header.tcTab.gameObject;
        ui.GameNameTxt = header.tcTab.transform.GetChild(0).GetComponent<Text>();
        ui.keyBtn = header.keyBtn.gameObject;
        headerObj.SetActive(false);

        // Game loader: child 1 is the loading text (GenericLoader.SetLoadingTxt).
        GameObject gameLoader = Child(canvas, "GameLoader");
        GenericLoader genericLoader = gameLoader.AddComponent<GenericLoader>();
        genericLoader.slider = Add<Slider>(gameLoader.transform, "Progress");
        Label(gameLoader.transform, "LoadingText", "Loading...");
        ui.gameLoader = gameLoader;
        gameLoader.SetActive(false);

        // Message box of LoginController.ShowErrorAndMsg
        GameObject msgBox = Child(canvas, "MsgBox");
        loginController.errorText = Label(msgBox.transform, "Message", string.Empty);
        // The OK button only deactivates the box it belongs to; the lambda captures msgBox.
        NewButton(msgBox.transform, "OkButton", "OK").onClick.AddListener(() => msgBox.SetActive(false));
        loginController.msgBox = msgBox;
        msgBox.SetActive(false);

        // Password dialog (key button, expired password)
        GameObject passObj = Child(canvas, "PasswordDialog");
        PasswordDialog passwordDialog = passObj.AddComponent<PasswordDialog>();
        passwordDialog.oldPassInput = Add<InputField>(passObj.transform, "OldPassword");
        passwordDialog.newPassInput = Add<InputField>(passObj.transform, "NewPassword");
        NewButton(passObj.transform, "SubmitButton", "SUBMIT").onClick.AddListener(passwordDialog.OnSubmit);
        NewButton(passObj.transform, "CloseButton", "CLOSE").onClick.AddListener(passwordDialog.OnClose);
        ui.passwordDialog = passwordDialog;
        passObj.SetActive(false);

        ui.retryConPanel = Child(canvas, "RetryPanel");
        // The retry panel has no component of its own, only a fixed message, and UIManager shows
        // and hides it through ui.retryConPanel.
        Label(ui.retryConPanel.transform, "Message", "Connection failed. Retrying...");
        ui.retryConPanel.SetActive(false);

        GameObject networkError = Child(canvas, "NetworkErrorPanel");
        NetworkErrorPanel networkErrorPanel = networkError.AddComponent<NetworkErrorPanel>();
        // The network error panel holds its own AlertDialog child with a fixed message. This is
        // separate from the shared alert dialog created below.
        networkErrorPanel.alertDialog = NewAlert(networkError.transform, "Alert", "Network Error. Unable to connect to the server.");
        ui.networkErrorPanel = networkError;
        networkError.SetActive(false);

        ui.signupPanel = Child(canvas, "SignUp");
        ui.signupPanel.AddComponent<Signup>();
        Label(ui.signupPanel.transform, "Title", "SIGN UP");
        NewButton(ui.signupPanel.transform, "CloseButton", "CLOSE").onClick.AddListener(() => ui.signupPanel.SetActive(false));
        ui.signupPanel.SetActive(false);

        ui.updateDialog = Child(canvas, "UpdateDialog");
        ui.updateDialog.AddComponent<UpdateDialog>().msgTxt = Label(ui.updateDialog.transform, "Message", string.Empty);
        ui.updateDialog.SetActive(false);

        // UIManager keeps the shared alert as a GameObject; its AlertDialog carries the message
        // text and OK button that NewAlert builds.
        ui.alertDialog = NewAlert(canvas, "AlertDialog", string.Empty).gameObject;
        ui.alertDialog.SetActive(false);

        // Pop-up message: child 0 is its text (UIManager.ShowMsgPopUp).
        ui.popUpMsg = Child(canvas, "PopUpMsg");
        Label(ui.popUpMsg.transform, "Message", string.Empty);
        ui.popUpMsg.SetActive(false);

        // Report screen; the rows go under Entries/Viewport/Content (GameSummary).
        GameObject reportObj = Child(canvas, "Report");
        GameSummary report = reportObj.AddComponent<GameSummary>();
        Transform r = reportObj.transform;
        // Two calendars bound the report's date range, one for the start date and one for the end
        // date.
        report.gameHistory0 = NewCalendar(r, "FromDate");
        report.gameHistory1 = NewCalendar(r, "ToDate");
        report.gameSummaryContant = Child(r, "Entries");
        // Viewport and Content exist only as a named path under Entries; nothing stores them.
        Child(Child(report.gameSummaryContant.transform, "Viewport").transform, "Content");
        report.gameSummaryPrefab = NewSummaryRow(prefabs);
        // The result card sprites are looked up by name; there are none here.
        report.resultImages = new Sprite[0];
        report.resultImages52C = new Sprite[0];
        report.increaseBtn = NewButton(r, "NextButton", ">");
        report.decreaseBtn = NewButton(r, "PrevButton", "<");
        report.pageNumberTxt = Label(r, "PageNumber", string.Empty);
        report.playTotalT = Label(r, "PlayTotal", string.Empty);
        report.wonTotalT = Label(r, "WonTotal", string.Empty);
        report.endPTotalT = Label(r, "EndPointsTotal", string.Empty);
        report.blocker = Child(r, "Blocker");
        // The argument gives the direction: true pages forward for ">", false pages back for "<".
        report.increaseBtn.onClick.AddListener(() => report.ChangeReportPage(true));
        report.decreaseBtn.onClick.AddListener(() => report.ChangeReportPage(false));
        NewButton(r, "ViewButton", "VIEW").onClick.AddListener(report.OnViewReultPresed);
        NewButton(r, "RefreshButton", "REFRESH").onClick.AddListener(report.OnRefreshPressed);
        NewButton(r, "CloseButton", "CLOSE").onClick.AddListener(report.onGameSummaryClosed);
        // The header's report button is wired only here, once the GameSummary it opens exists.
        reportButton.onClick.AddListener(report.OnGameSummaryPressed);
        reportObj.SetActive(false);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local position, rotation and
    /// scale at their defaults under the parent. A new GameObject starts active, so whether it
    /// shows depends on its parents.
    /// </summary>
    internal static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The object gets the given name, and only the requested component is returned. Callers reach
    /// the object through the component's gameObject or transform.
    /// </summary>
    internal static T Add<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    internal static Text Label(Transform parent, string name, string text)
    {
        // Text is added on a fresh child, so each label is its own object. Callers pass
        // string.Empty rather than null where the text is filled later.
        Text t = Add<Text>(parent, name);
        t.text = text;
        return t;
    }

    /// <summary>
    /// A button with its image and, when given, a text as child 0.
    /// </summary>
    internal static Button NewButton(Transform parent, string name, string text)
    {
        GameObject go = Child(parent, name);
        // Only a non-null text creates the child; string.Empty still makes an empty child 0 that
        // can be filled later.
        go.AddComponent<Image>();
        if (text != null)
            Label(go.transform, "Text", text);
        return go.AddComponent<Button>();
    }

    static Navigation Down(Selectable next)
    {
        // A new Navigation starts with all its targets null, so only the down target set here is
        // ever followed.
        Navigation n = new Navigation();
        n.mode = Navigation.Mode.Explicit;
        n.selectOnDown = next;
        return n;
    }

    /// <summary>
    /// A board the game fills with seats, laid out in rows of the given columns from its upper left
    /// corner at (x, y), away from the origin where the other buttons are: an arrow key goes from a
    /// seat to the one beside it by these positions.
    /// </summary>
    internal static GameObject Board(Transform parent, string name, int columns, float x, float y)
    {
        // The position sets the board's own anchor point; the GridLayoutGroup then lays the
        // children out in rows of the given number of columns, starting from the upper left. For
        // example, the Jeeto Joker board passes 4 columns for its 12 seats, giving 3 rows of 4.
        GameObject board = Child(parent, name);
        board.transform.localPosition = new Vector3(x, y);
        GridLayoutGroup grid = board.AddComponent<GridLayoutGroup>();
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = columns;
        return board;
    }

    static AlertDialog NewAlert(Transform parent, string name, string message)
    {
        GameObject go = Child(parent, name);
        // The dialog stores its message label and an OK button; no listener is added to that
        // button here.
        AlertDialog alert = go.AddComponent<AlertDialog>();
        alert.msgTxt = Label(go.transform, "Message", message);
        alert.closeButton = NewButton(go.transform, "CloseButton", "OK");
        return alert;
    }

    /// <summary>
    /// Clicking the date opens the pop-up, child 0, which GameSummary hides; the pop-up steps the day.
    /// </summary>
    static CalendarController NewCalendar(Transform parent, string name)
    {
        GameObject go = Child(parent, name);
        CalendarController calendar = go.AddComponent<CalendarController>();
        // The pop-up is created first so it is the calendar's child 0, ahead of the Date label
        // added after it.
        GameObject popup = Child(go.transform, "Calendar");
        NewButton(popup.transform, "PrevDay", "<").onClick.AddListener(calendar.OnPreviousDay);
        NewButton(popup.transform, "NextDay", ">").onClick.AddListener(calendar.OnNextDay);
        popup.SetActive(false);
        calendar.dateTxt = Label(go.transform, "Date", string.Empty);
        // The calendar object gets a Button with no Image, so the whole date area opens the pop-up
        // on click.
        go.AddComponent<Button>().onClick.AddListener(calendar.OnCalendarPressed);
        return calendar;
    }

    /// <summary>
    /// One report row with the children GameSummary.PopulateGameHistory finds by name.
    /// </summary>
    static GameObject NewSummaryRow(Transform parent)
    {
        GameObject row = Child(parent, "SummaryRow");
        Transform t = row.transform;
        // Every child name here must match what GameSummary.PopulateGameHistory looks up, so
        // renaming one here or there breaks the lookup.
        Label(t, "SNoTxt", string.Empty);
        Transform game = Child(t, "GameTxt").transform;
        Label(game, "Name", string.Empty);
        Add<Image>(game, "Device");
        foreach (string name in new string[] { "TicketID", "BetTxt", "GameIdTxt", "WonTxt", "EndPTxt", "ClaimTxt", "DrawTimeTxt", "TicketTimeTxt" })
            Label(t, name, string.Empty);
        Transform result = Label(t, "ResultTxt", string.Empty).transform;
        // The card image and its text sit under ResultTxt, so a result can show a card picture, a
        // text, or both.
        Image card = Add<Image>(result, "Card");
        Label(card.transform, "Text", string.Empty);
        return row;
    }

    /// <summary>
    /// A game's info dialog: its three pages, the history item and the page buttons.
    /// </summary>
    internal static GameObject NewInfoPanel(Transform game)
    {
        InfoPanel info = Add<InfoPanel>(game, "InfoPanel");
        Transform t = info.transform;
        // Each page is a Text label object that the page buttons below switch between; the history
        // item text lives under the history page.
        info.rulesPage = Label(t, "Rules", "RULES").gameObject;
        info.payCheckPage = Label(t, "PayCheck", "PAY CHECK").gameObject;
        info.historyPage = Label(t, "History", "HISTORY").gameObject;
        info.historyItemTxt = Label(info.historyPage.transform, "Item", string.Empty);
        NewButton(t, "RulesButton", "RULES").onClick.AddListener(info.OnRulesPressed);
        NewButton(t, "PayCheckButton", "PAY CHECK").onClick.AddListener(info.OnPayCheckPressed);
        NewButton(t, "HistoryButton", "HISTORY").onClick.AddListener(info.OnHistoryPressed);
        NewButton(t, "CloseButton", "CLOSE").onClick.AddListener(info.OnCloseInfoDialog);
        return info.gameObject;
    }
}
