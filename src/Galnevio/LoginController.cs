/*
 * Runs the login screen and moves the player between the login, lobby and game views by reacting
 * to delegates raised by the SFSConnect singleton. Start subscribes every handler and then calls
 * Reconnect, which keeps the login fields disabled until a connection result turns them back on.
 * Login requests go out through SFSConnect. Success, errors, lobby data and room joins come back
 * through the handlers, which update the UIManager and GameController singletons. Logout, leaving
 * a game room and a lost connection each tear down the running game and bring back the front
 * panel.
 */
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using System;
using System.Net.NetworkInformation;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;
using Sfs2X.Delegates;
using UnityEngine;
using UnityEngine.UI;

namespace Galnevio
{
    public class LoginController : MonoBehaviour
    {

        public InputField nameInput;
        public InputField passInput;
        public Button loginButton;
        public Text errorText;
        public Text loginErrorTxt;
        public GameObject msgBox;
        public Image signalBG;
        public Text signalStatusMsg;
        public Text LobbyUserNameTxt, LobbyBalanceTxt;
        public Sprite offlineSprite;
        public Sprite onlineSprite;

        // Use this for initialization
        void Start()
        {
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.RestLoginAndLobby(true, false);
            Application.runInBackground = true;
            // Handlers are added with += and this class never removes them, so every instance
            // whose Start runs adds its own full set.
            SFSConnect.Instance.onConnection += OnConnection;
            SFSConnect.Instance.onConnectionLost += OnConnectionLost;
            SFSConnect.Instance.onLogout += OnLogout;
            SFSConnect.Instance.onUDPInitSuccess += OnUDPInitSuccess;
            SFSConnect.Instance.onUDPInitFailure += OnUDPInitFailure;
            SFSConnect.Instance.onError += ShowErrorAndMsg;
            SFSConnect.Instance.onLoginError += OnLoginError;
            SFSConnect.Instance.onLoginSuccess += OnLoginSuccess;
            SFSConnect.Instance.onLobbyDataRecieved += OnLobbyDataRecieved;
            SFSConnect.Instance.onRoomJoined += OnRoomJoined;
            SFSConnect.Instance.onConStatusUpdate += OnUpdateConnectionStatus;
            SFSConnect.Instance.onUserLeaveRoom += OnUserLeaveRoom;
            errorText.text = string.Empty;
            // Runs after the subscriptions so that the connection result reaches OnConnection.
            // SFSConnect dispatches that result later, from its event processing.
            Reconnect();
        }

        /// <summary>
        /// Disables the login fields. It then either reuses a live connection by calling
        /// OnConnection(true) directly, or builds a new SmartFox client and connects. The first and
        /// last branches behave the same because InitSmartFox drops any old client before creating
        /// a new one.
        /// </summary>
        public void Reconnect()
        {
            EnableLoginUI(false);

            if (!SFSConnect.IsInitialized)
            {
                SFSConnect.Instance.InitSmartFox();
                SFSConnect.Instance.Connect();
            }
            else if (SFSConnect.IsConnected)
            {
                OnConnection(true);
            }
            else
            {
                SFSConnect.Instance.InitSmartFox();
                SFSConnect.Instance.Connect();
            }
        }

        /// <summary>
        /// Clears the previous error and starts the loader animation before sending the raw field
        /// text. OnLoginSuccess or OnLoginError stops the animation.
        /// </summary>
        public void OnLoginButtonClick()
        {
            loginErrorTxt.text = string.Empty;
            UIManager.Instance.login.GetComponent<Login>().PlayLoaderAnim();
            SFSConnect.Instance.SendLoginRequest(nameInput.text, passInput.text);
        }

        /// <summary>
        /// The name field gets focus even when the fields are being disabled.
        /// </summary>
        void EnableLoginUI(bool enable)
        {
            nameInput.interactable = enable;
            passInput.interactable = enable;
            loginButton.interactable = enable;

            nameInput.Select();
            nameInput.ActivateInputField();
        }

        /// <summary>
        /// Shared by SFSConnect's onError, UDP init failure and the slow connection warning in
        /// OnConnection.
        /// </summary>
        public void ShowErrorAndMsg(string msg)
        {
            msgBox.SetActive(true);
            errorText.text = msg;
        }

        /// <summary>
        /// Maps the room name to a GameType by exact, case-sensitive comparison. For example, "AB1"
        /// selects DC_AB1 while "ABC1" selects AB1. An unlisted name still hides the login and
        /// lobby views but switches to no game.
        /// </summary>
        void OnRoomJoined(string roomName)
        {
            Debug.Log("roomName: " + roomName);
            UIManager.Instance.RestLoginAndLobby(false, false);

            if (roomName.Equals("TC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.TC1);
            }
            else if (roomName.Equals("STW1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.GameS2W);
            }
            else if (roomName.Equals("DC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.DOUBLE_CHANCE);
            }
            else if (roomName.Equals("JJ1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.GameJJ1);
            }
            else if (roomName.Equals("SC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.Game16C);
            }
            else if (roomName.Equals("FC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.Game52C);
            }
            else if (roomName.Equals("RT1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.RT1);
            }
            else if (roomName.Equals("AB1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.DC_AB1);
            }
            else if (roomName.Equals("ABC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.AB1);
            }
        }

        void OnLobbyDataRecieved(string username, string balance, string rooms)
        {
            // The room list is comma-separated, so "TC1,RT1" yields two entries. An empty string
            // yields one empty entry.
            String[] roomArray = rooms.Split(',');
            GameController.Instance.assginedGames.Clear();
            foreach (String room in roomArray)
            {
                GameController.Instance.assginedGames.Add(room);
            }
            UIManager.Instance.lobby.GetComponent<LobbyCS>().ActivateGames();
            UIManager.Instance.header.GetComponent<Header>().usernameTxt.text = username + "";
            GameController.Instance.userName = username;
            // The header shows the balance text before it is parsed. Convert.ToInt32 throws
            // FormatException for an empty or non-integer value such as "10.5", and in that case
            // GameController.balance is left unchanged.
            UIManager.Instance.header.GetComponent<Header>().balChipTxt.text = balance;
            GameController.Instance.balance = Convert.ToInt32(balance);
        }

        /// <summary>
        /// The message is shown first. The error code string is then parsed to an int, which throws
        /// if it is not numeric. Codes outside 204 and 206–212 only set loginErrorTxt.
        /// </summary>
        void OnLoginError(string msg, string errorCode)
        {
            loginErrorTxt.text = msg;
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
            switch (Convert.ToInt32(errorCode))
            {
                case 204:
                    loginErrorTxt.text = msg;
                    UIManager.Instance.ShowUpdateDialog();
                    UIManager.Instance.updateDialog.GetComponent<UpdateDialog>().Upgrade();
                    break;
                case 206:
                    loginErrorTxt.text = msg;
                    UIManager.Instance.ShowMsgPopUp(msg);
                    break;
                case 207:
                    loginErrorTxt.text = msg;
                    UIManager.Instance.ShowMsgPopUp(msg);
                    break;
                case 208:
                    // For this code the message from the server is replaced by a fixed "Network
                    // Error" text.
                    loginErrorTxt.text = "Network Error";
                    UIManager.Instance.ShowMsgPopUp("Network Error");
                    break;
                case 209:
                    // Codes 209–212 drive the password dialog. Codes 209 and 210 open it in the
                    // EXPIRED_PASS state, while 211 and 212 close it after a popup.
                    UIManager.Instance.passwordDialog.EnablePanel(true, PassPanelState.EXPIRED_PASS);
                    break;
                case 210:
                    UIManager.Instance.ShowMsgPopUp(Constants.INCORRECT_OLD_PASSWORD);
                    UIManager.Instance.passwordDialog.EnablePanel(true, PassPanelState.EXPIRED_PASS);
                    break;
                case 211:
                    UIManager.Instance.ShowMsgPopUp(Constants.PASSWORD_CHANGED_EXP);
                    UIManager.Instance.passwordDialog.EnablePanel(false, PassPanelState.EXPIRED_PASS);
                    break;
                case 212:
                    UIManager.Instance.ShowMsgPopUp(Constants.PASSWORD_UPDATE_FAILED);
                    UIManager.Instance.passwordDialog.EnablePanel(false, PassPanelState.EXPIRED_PASS);
                    break;
            }
        }


        void OnLoginSuccess()
        {
            Debug.Log("OnLogin Success");
            UIManager.Instance.SaveUser();
            // The typed credentials stay in the fields only when rememberMe is set.
            if (!UIManager.Instance.rememberMe)
            {
                nameInput.text = string.Empty;
                passInput.text = string.Empty;
            }
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();

        }

        void OnLogout()
        {
            // GameObject.Find returns null when no object is named "Main Camera", and GetComponent
            // would then throw. The same lookup appears in OnUserLeaveRoom and OnConnectionLost.
            GameController g = GameObject.Find("Main Camera").GetComponent<GameController>();
            g.RemoveListener();
            UIManager.Instance.ClearGame();
            UIManager.Instance.StopGame();
            g.StopAllCoroutines();
            // Stops SFSConnect's repeating keep-alive, which OnRoomJoin schedules.
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.RestLoginAndLobby(true, false);
            // Passes an empty name when no game is loaded.
            UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
        }

        /// <summary>
        /// Runs the same teardown as OnLogout, but returns to the lobby instead of the login view.
        /// The header is kept and the lobby's OnLobbyJoined is called again.
        /// </summary>
        void OnUserLeaveRoom()
        {
            GameController g = GameObject.Find("Main Camera").GetComponent<GameController>();
            g.RemoveListener();
            UIManager.Instance.ClearGame();
            UIManager.Instance.StopGame();
            g.StopAllCoroutines();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.RestLoginAndLobby(false, true);
            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
            UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
        }

        /// <summary>
        /// SFSConnect raises this for every joined room that is not a game room.
        /// </summary>
        void OnUDPInitSuccess()
        {
            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
        }

        void OnUDPInitFailure(string message)
        {
            ShowErrorAndMsg(message);
        }

        /// <summary>
        /// Repeats the logout teardown, with StopGame before ClearGame, and shows the retry panel.
        /// The reason text is ignored here. SFSConnect's Update may reconnect on its own while the
        /// retry count allows it.
        /// </summary>
        void OnConnectionLost(string message)
        {
            GameController g = GameObject.Find("Main Camera").GetComponent<GameController>();
            g.RemoveListener();
            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();
            g.StopAllCoroutines();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.RestLoginAndLobby(true, false);

            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.retryConPanel.SetActive(true);
        }

        public void OnUpdateConnectionStatus(string message)
        {
        }

        /// <summary>
        /// SFSConnect passes false only after its retry count is used up. A failure before that
        /// shows the retry panel from SFSConnect instead.
        /// </summary>
        void OnConnection(bool connected)
        {
            if (connected)
            {
                UIManager.Instance.retryConPanel.SetActive(false);
                if (SFSConnect.Instance.IsSlowInternetConnectivity)
                {
                    ShowErrorAndMsg("Slow Internet Connectivity. Playing " + Application.productName + " is not recommended on this connection");
                }
                EnableLoginUI(true);
            }
            else
            {
                UIManager.Instance.retryConPanel.SetActive(false);
                UIManager.Instance.networkErrorPanel.SetActive(true);
            }
        }
    }
}
