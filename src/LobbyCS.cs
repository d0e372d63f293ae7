/*
 * Shows the lobby and reacts to lobby-level server messages. ActivateGames and Start both hide
 * every game button and then show each one whose GameObject name equals an entry of
 * GameController.Instance.assginedGames, so the visible set follows that list. Extension responses
 * are handled only while this component is enabled, since OnEnable and OnDisable add and remove
 * the handler in pairs.
 */
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class LobbyCS : MonoBehaviour
{
	public GameObject bannerDialog;
	Button tab1Btn, tab2Btn, tab3Btn, tab4Btn, tab5Btn;
	public GameObject[] tabs;
	public Text[] tabTitle;
	public GameObject[] gameButtons;

	public bool showBanner { get; set; }

	/// <summary>
	/// Matching is exact and case-sensitive on the GameObject name. An entry with no matching
	/// button is ignored, and an empty button array leaves everything unchanged.
	/// </summary>
	public void ActivateGames()
	{
		if (gameButtons.Length > 0)
		{
			foreach (GameObject go in gameButtons)
			{
				go.gameObject.SetActive(false);
			}
			foreach (string gameName in GameController.Instance.assginedGames)
			{
				for (int i = 0; i < gameButtons.Length; i++)
				{
					if (gameButtons[i].name == gameName)
						gameButtons[i].SetActive(true);
				}
			}
		}
	}

	void Start()
	{
		if (gameButtons.Length > 0)
		{
			foreach (GameObject go in gameButtons)
			{
				go.gameObject.SetActive(false);
			}
			foreach (string gameName in GameController.Instance.assginedGames)
			{
				for (int i = 0; i < gameButtons.Length; i++)
				{
					if (gameButtons[i].name == gameName)
						gameButtons[i].SetActive(true);
				}
			}
		}

		// Requires a second child under the first child, or GetChild throws; the position set is
		// in world space.
		var telegramObj = transform.GetChild(0).GetChild(1).transform;
		telegramObj.position = new Vector3(1f, 1f, 1f);
	}

	void EnableTabAt(int index, bool enable)
	{

	}

	/// <summary>
	/// Only index 18 joins a room; any other index does nothing.
	/// </summary>
	void OnClickGame(string gameName, int index)
	{
		switch (index)
		{
			case 18:
				SFSConnect.Instance.JoinRoom(gameName);
				break;
		}
	}

	public void OnLobbyJoined()
	{
		UIManager uiMan = UIManager.Instance;
		uiMan.login.SetActive(false);
		uiMan.EnableHeader(true);
		uiMan.lobby.SetActive(true);
		uiMan.SwapLobbyTabSprite(true);
		uiMan.login.GetComponent<Login>().EnableBtnHolderBg(false);
		uiMan.header.GetComponent<Header>().ToggleLoobyFontOpacity(false);
		UIManager.Instance.header.GetComponent<Header>().SwitchToLobby();
		UIManager.Instance.bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
		UIManager.Instance.GameActive = false;


	}

	void OnEnable()
	{
		SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
	}

	void OnDisable()
	{
		SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
	}

	public void gamePlayBtnPressed(string roomName)
	{
		SFSConnect.Instance.JoinRoom(roomName);
	}

	// This method will parse all the messages that are sent by extensions to Smartfox.
	// The message type is assigned by the cmd attribute. 
	void OnExtensionResponse(string cmd, ISFSObject dt)

	{
		try
		{
			switch (cmd)
			{
				case "password_change_invalid":
					UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_INVALID);
					break;
				case "password_change_success":
					UIManager.Instance.passwordDialog.EnablePanel(false, PassPanelState.NORMAL);
					UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_MSG);
					break;
				// This command is treated as a failed join: an alert is shown, and error_code is
				// read as a long for the log.
				case "join_room":
					UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("You are not authorized to join this room...");
					UIManager.Instance.alertDialog.SetActive(true);
					Debug.Log("room join failed " + dt.GetLong("error_code"));
					break;
			}

		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}
	}
}
