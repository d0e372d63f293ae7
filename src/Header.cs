/*
 * Drives the top bar shared by the lobby and the game screens. Awake wires the mute button and
 * caches the balance and key positions, so SwitchGame and SwitchToLobby can later restyle the
 * exit, minimise and key buttons, the texts and their layout for each game type. The tab, close
 * and password handlers pass their work to UIManager.Instance, SFSConnect.Instance and the
 * password dialog, while UpdateBalance and UpdateUserName only write text. The muteB flag is the
 * only state kept between calls, and each Mute call flips it.
 */
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{
    /// <summary>
    /// Inspector references that Awake and the handlers use without null checks, so each must be
    /// assigned in the scene.
    /// </summary>
    public Button tcTab, lobbyTab, closeGameBtn, keyBtn, exitBtn, minBtn;

    public Sprite game2BalSprite, game1BalSprite, game1EnableKeySprite, game1DisableKeySprite, game2KeySprite;

    public Image welcomeImg;

    public GameObject balance;

    public Transform game1BalTrans;
    /// <summary>
    /// Cached layout positions: Awake reads the game1 pair from the scene and builds the game2 pair
    /// from a fixed x and the current y.
    /// </summary>
    private Vector2 game1BalVector, game2BalVector;

    public Transform game1KeyTrans;
    private Vector2 game1KeyVector, game2KeyVector;

    public Text usernameTxt, balTxt, balChipTxt;

    public Text amuseTxt;

    public GameObject logo;

    public Sprite game1ExitNormalSprite, game1ExitPressedSprite,
        game1MinNormalSprite, game1MinPressedSprite,
        game2ExitNormalSprite, game2ExitPressedSprite,
        game2MinNormalSprite, game2MinPressedSprite;

    public Button muteButton;
    public Sprite muteOn, muteOff;
    public GameObject balanceCoinAnim;

    /// <summary>
    /// Mute reads this flag before flipping it, and it can be set in the inspector, so its starting
    /// value decides what the first press does.
    /// </summary>
    public bool muteB;

    void Awake()
    {
        muteButton.onClick.AddListener(() =>
        {
            Mute();
        });

        // Both start hidden. ShowBalanceAnim turns the coin animation on, and CloseTripleChance
        // and SwitchToLobby hide the logo again.
        balanceCoinAnim.SetActive(false);

        logo.SetActive(false);

        // These positions are stored here before any SwitchGame or SwitchToLobby call, since both
        // move the balance and key back to the stored game1 positions.
        game1BalVector = game1BalTrans.localPosition;
        game2BalVector = new Vector2(426, balance.transform.localPosition.y);

        game1KeyVector = game1KeyTrans.localPosition;
        game2KeyVector = new Vector2(577.3f, keyBtn.transform.localPosition.y);
    }

    public void ShowBalanceAnim()
    {
        balanceCoinAnim.SetActive(true);
    }

    public void CloseTripleChance()
    {
        // Sends the request as an extension command named close_game, with the same name repeated
        // in the payload's cmd field, then hides the logo locally without waiting for a reply.
        SFSObject sendObj = new SFSObject();
        sendObj.PutUtfString("cmd", "close_game");
        SFSConnect.Instance.SendExtensionRequest("close_game", sendObj);

        logo.SetActive(false);
    }

    public void CloseLobby()
    {
        // Only asks the server connection to log out; no header UI is changed here.
        SFSConnect.Instance.SendLogoutRequest();
    }

    public void Mute()
    {
        // Sets every AudioSource found on active objects to the flag's current value, and only
        // then flips the flag. Starting from false, all sources are disabled, muteB becomes true,
        // muteOn is shown and AudioManager.Instance.Mute receives false; the next press enables
        // them, shows muteOff and passes true.
        AudioSource[] objs = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
        foreach (AudioSource obj in objs)
        {
            obj.enabled = muteB;
        }

        muteB = !muteB;

        if (muteB)
            muteButton.GetComponent<Image>().sprite = muteOn;
        else
            muteButton.GetComponent<Image>().sprite = muteOff;

        AudioManager.Instance.Mute(!muteB);
    }

    public void OnSelectLobby()
    {
        Debug.Log("OnSelectLobby");
        // The lobby tab shows the front panel before resetting login and lobby state and switching
        // the tab. OnSelectTC makes the same two calls with false and leaves the front panel as it
        // is.
        UIManager.Instance.frontPanel.SetActive(true);
        UIManager.Instance.RestLoginAndLobby(false, true);
        UIManager.Instance.SwitchTab(true);
    }

    public void OnSelectTC()
    {
        UIManager.Instance.RestLoginAndLobby(false, false);
        UIManager.Instance.SwitchTab(false);
    }

    public void OnPasswordChange()
    {
        UIManager.Instance.passwordDialog.EnablePanel(true, PassPanelState.NORMAL);
    }

    public void ToggleLoobyFontOpacity(bool enable)
    {
        if (enable)
        {
            // Colours the Text on the tab's child at index 0, which must exist: grey when enable
            // is true, white otherwise.
            lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(128, 128, 128, 255);
        }
        else
        {
            lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        }
    }

    public void EnableCloseGameBtn(bool enable)
    {
        closeGameBtn.interactable = enable;
    }

    public void SwitchGame(UIManager.GameType gameType)
    {
        // Every game switch re-enables closing the game. The three handled types also disable the
        // key button, and any other type changes only this interactable flag.
        closeGameBtn.interactable = true;

        // Both states start as default. TC1 replaces them with new ones and DOUBLE_CHANCE fills
        // the defaults directly, so in either case only the highlighted and pressed sprites are
        // set.
        SpriteState exitState = default(SpriteState), minState = default(SpriteState);

        switch (gameType)
        {
            case UIManager.GameType.TC1:
                amuseTxt.gameObject.SetActive(true);
                keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                keyBtn.GetComponent<Button>().interactable = false;

                balance.transform.localPosition = game1BalVector;
                keyBtn.transform.localPosition = game1KeyVector;

                usernameTxt.color = new Color32(255, 255, 255, 255);
                balTxt.color = new Color32(255, 255, 255, 255);
                usernameTxt.alignment = TextAnchor.MiddleLeft;

                exitState = new SpriteState();
                exitState.highlightedSprite = game1ExitPressedSprite;
                exitState.pressedSprite = game1ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
                exitBtn.spriteState = exitState;

                minState = new SpriteState();
                minState.highlightedSprite = game1MinPressedSprite;
                minState.pressedSprite = game1MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
                minBtn.spriteState = minState;

                amuseTxt.color = new Color32(255, 255, 255, 255);

                break;

            // GameS2W swaps only the normal exit and minimise sprites; their sprite states, the
            // text colours and the balance and key positions stay as the previous switch left
            // them.
            case UIManager.GameType.GameS2W:
                amuseTxt.gameObject.SetActive(true);
                keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                keyBtn.GetComponent<Button>().interactable = false;

                usernameTxt.alignment = TextAnchor.MiddleLeft;

                exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
                minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;


                break;
            // DOUBLE_CHANCE uses the game2 exit and minimise sprites but leaves the layout, the
            // text colours and the amuse text's visibility untouched.
            case UIManager.GameType.DOUBLE_CHANCE:
                keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                keyBtn.GetComponent<Button>().interactable = false;

                exitState.highlightedSprite = game2ExitPressedSprite;
                exitState.pressedSprite = game2ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game2ExitNormalSprite;
                exitBtn.spriteState = exitState;

                minState.highlightedSprite = game2MinPressedSprite;
                minState.pressedSprite = game2MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game2MinNormalSprite;
                minBtn.spriteState = minState;
                break;
        }
    }

    public void SwitchToLobby()
    {
        // Restores the lobby look with the same layout, colours and game1 exit and minimise
        // sprites as the TC1 branch of SwitchGame. The differences are that audio is stopped, the
        // key button is enabled with its enabled sprite, and the logo is hidden.
        UIManager.Instance.StopAudio();
        amuseTxt.gameObject.SetActive(true);
        keyBtn.GetComponent<Image>().sprite = game1EnableKeySprite;
        keyBtn.GetComponent<Button>().interactable = true;

        balance.transform.localPosition = game1BalVector;
        keyBtn.transform.localPosition = game1KeyVector;

        usernameTxt.color = new Color32(255, 255, 255, 255);
        balTxt.color = new Color32(255, 255, 255, 255);
        usernameTxt.alignment = TextAnchor.MiddleLeft;
        logo.SetActive(false);

        SpriteState exitState = new SpriteState();
        exitState.highlightedSprite = game1ExitPressedSprite;
        exitState.pressedSprite = game1ExitPressedSprite;
        exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
        exitBtn.spriteState = exitState;

        SpriteState minState = new SpriteState();
        minState.highlightedSprite = game1MinPressedSprite;
        minState.pressedSprite = game1MinPressedSprite;
        minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
        minBtn.spriteState = minState;

        amuseTxt.color = new Color32(255, 255, 255, 255);
    }

    internal void UpdateBalance(int bal)
    {
        // The balance is written to balChipTxt; balTxt is only recoloured by the switch methods
        // and is never written here.
        balChipTxt.text = bal.ToString();
    }

    internal void UpdateUserName(string uName)
    {
        usernameTxt.text = uName;
    }
}
