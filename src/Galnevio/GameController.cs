/*
 * Receives game messages from the server connection and turns them into local state and UI
 * updates. Start builds six lists of bet slot labels, and AddListener routes every extension
 * response into OnExtensionResponse. Each command there either stores balance, limits and prize
 * chips on this component or hands the parsed values to UIManager. OnPingPong, subscribed in
 * Awake, checks one ping while a game timer is running and either adjusts the timer or tears the
 * session down. The stop command and excessive lag run the same teardown, which unsubscribes from
 * responses before resetting the UI to login and lobby with a retry alert.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galnevio
{
	public class GameController : MonoBehaviour
	{
		/// <summary>
		/// Cached instance returned by Instance, filled lazily on first access.
		/// </summary>
		static GameController gameController;
		private GameManager gameMan;

		public int balance { get; set; }

		public string userName { get; set; }

		public GameObject[] notResBtns;

		private string rules;

		public int singleBetLimit;
		public int doubleBetLimit;
		public int tripleBetLimit;

		private string valueSection;

		public GameObject alertBox;
		public UnityEngine.UI.Text alertMsgTxt;

		public List<string> section1Slots = new List<string>();
		public List<string> section2Slots = new List<string>();
		public List<string> section3Slots = new List<string>();
		public List<string> section4Slots = new List<string>();
		public List<string> section5Slots = new List<string>();
		public List<string> section6Slots = new List<string>();

		public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();

		public List<GameHistory> gameHistory = new List<GameHistory>();

		public int tripleBetTabIndex { get; set; }

		/// <summary>
		/// Returns the cached controller and searches the scene when the cache is empty. Unity's
		/// object bool check also treats a destroyed component as empty, so a replacement is found
		/// after a scene reload. Returns null if no GameController exists in the scene.
		/// </summary>
		public static GameController Instance
		{
			get
			{
				if (!gameController)
				{
					gameController = FindObjectOfType(typeof(GameController)) as GameController;
				}

				return gameController;
			}
		}

		public List<string> assginedGames = new List<string>();

		public bool lagProcessed;

		public bool playerBonus;

		#region const

	    public const string baseURL = "http://portal.example/api/";
	    public const string baseURLResult = "http://portal.example/api/";

		#endregion const

		/// <summary>
		/// Subscribed here rather than in AddListener, so ping handling runs even when AddListener
		/// has not been called.
		/// </summary>
		void Awake()
		{
			SFSConnect.Instance.onPingPong += OnPingPong;
		}

		// Use this for initialization
		void Start()
		{
			// Requires a GameObject named Canvas carrying GameManager; Find returns null otherwise
			// and GetComponent would throw. The Init methods only append, so calling one again
			// would duplicate every label.
			gameMan = GameObject.Find("Canvas").GetComponent<GameManager>();
			AudioManager.Instance.wheelSpinSound.Stop();

			InitSec1BetSlots();
			InitSec2BetSlots();
			InitSec3BetSlots();
			InitSec4BetSlots();
			InitSec5BetSlots();
			InitSec6BetSlots();
		}

		/// <summary>
		/// Ten single-digit labels, 0 to 9, unpadded.
		/// </summary>
		void InitSec1BetSlots()
		{
			for (int i = 0; i < 10; i++) // 0 to 9 
			{
				section1Slots.Add(i.ToString());
			}
		}

		void InitSec2BetSlots()
		{
			for (int i = 0; i < 100; i++) // 00 to 99 
			{
				section2Slots.Add(i.ToString("D2"));
			}
		}

		void InitSec3BetSlots()
		{
			// D3 pads to three digits, so 7 becomes 007; 1000 labels in all.
			for (int i = 0; i < 1000; i++) // 000 to 999 
			{
				section3Slots.Add(i.ToString("D3"));
			}
		}

		/// <summary>
		/// Twelve labels whose tens digit is 0 to 2 and units digit 0 to 3: 00-03, 10-13 and 20-23.
		/// </summary>
		void InitSec4BetSlots()
		{
			for (int i = 0; i < 4; i++) // 00 - 03 
			{
				section4Slots.Add(i.ToString("D2"));
			}

			for (int i = 10; i < 14; i++) //10-13 
			{
				section4Slots.Add(i.ToString("D2"));
			}

			for (int i = 20; i < 24; i++) //20 - 23 
			{
				section4Slots.Add(i.ToString("D2"));
			}

		}

		/// <summary>
		/// Same pattern as section 4 with a fourth row, 30-33, giving sixteen labels.
		/// </summary>
		void InitSec5BetSlots()
		{
			for (int i = 0; i < 4; i++) // 00 - 03 
			{
				section5Slots.Add(i.ToString("D2"));
			}

			for (int i = 10; i < 14; i++) //10-13 
			{
				section5Slots.Add(i.ToString("D2"));
			}

			for (int i = 20; i < 24; i++) //20 - 23 
			{
				section5Slots.Add(i.ToString("D2"));
			}

			for (int i = 30; i < 34; i++) //30 - 33 
			{
				section5Slots.Add(i.ToString("D2"));
			}
		}

		/// <summary>
		/// Joins a prefix digit from 0 to 3 to an unpadded count from 0 to 12, giving 52 labels in
		/// all; counts below 10 give two characters, such as 07, and counts from 10 up give three,
		/// such as 010 or 312.
		/// </summary>
		void InitSec6BetSlots()
		{
			for (int i = 0; i < 13; i++)
			{
				section6Slots.Add("0" + i);
			}

			for (int i = 0; i < 13; i++)
			{
				section6Slots.Add("1" + i);
			}

			for (int i = 0; i < 13; i++)
			{
				section6Slots.Add("2" + i);
			}

			for (int i = 0; i < 13; i++)
			{
				section6Slots.Add("3" + i);
			}
		}

		/// <summary>
		/// Each call adds another subscription, so calling it twice without RemoveListener makes
		/// every response handled twice; RemoveListener removes one.
		/// </summary>
		public void AddListener()
		{
			SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
		}

		public void RemoveListener()
		{
			SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
		}

		void OnUserLeaveRoom(BaseEvent evt)
		{
			Debug.Log("OnUserLeaveRoom");
		}

		/// <summary>
		/// Acts only while UIManager reports game time left and lagProcessed is false, so at most
		/// one ping is handled until lagProcessed is set false again.
		/// </summary>
		public void OnPingPong(int lagValue)
		{
			if (UIManager.Instance.gameTime > 0)
			{
				if (!lagProcessed)
				{
					// lagValue is treated as milliseconds. 2300 becomes 2.3 s, which is not over
					// 5, so the timer is updated with CeilToInt(2.3) = 3. 5001 becomes 5.001 and
					// triggers the teardown, while exactly 5000 does not.
					float latency = lagValue / 1000f;
					if (latency > 5)
					{
						Debug.Log("Lag greater than 5 secs");
						// Responses are detached first so no message updates the UI mid-teardown.
						// Coroutines on this component and pending Invoke calls on the connection
						// are then cancelled before the login and lobby screens and the retry
						// alert are shown.
						RemoveListener();
						UIManager.Instance.ClearGame();
						UIManager.Instance.StopGame();
						StopAllCoroutines();
						SFSConnect.Instance.CancelInvoke();
						UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
						UIManager.Instance.EnableHeader(false);
						UIManager.Instance.RestLoginAndLobby(true, false);
						UIManager.Instance.frontPanel.SetActive(true);
						UIManager.Instance.retryConPanel.SetActive(true);
						UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
						UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
						UIManager.Instance.alertDialog.SetActive(true);
					}
					else
					{
						UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(latency), true);
					}

					// Set after either branch, including the teardown.
					lagProcessed = true;
				}
			}
		}

		// This method will parse all the messages that are sent by extensions to Smartfox.
		// The message type is assigned by the cmd attribute. 
		void OnExtensionResponse(string cmd, ISFSObject dt)
		{
			// Any exception from a missing key or a wrong type is logged and swallowed. A case can
			// therefore stop part way, for example after balance is assigned but before the UI
			// call.
			try
			{
				Debug.Log("OnExtensionResponse :cmd - " + cmd);

				if (cmd == null)
					return;

				switch (cmd)
				{
					case "max_bet":
						// Balance arrives as a long here; the unchecked cast keeps only the low 32
						// bits, so values above int.MaxValue wrap.
						balance = (int)dt.GetLong("balance");
						Debug.Log(balance);
						UIManager.Instance.UpdateBalance(balance);
						UIManager.Instance.UpdateStatusMsg("Maximum Bet Limit Reached For This Game");
						UIManager.Instance.UpdateClearResponse(balance, 0);
						break;
					case "transfer_points":
						for (int i = 0; i < dt.GetKeys().Length; i++)
						{
							Debug.Log(dt.GetKeys().GetValue(i));
						}
						// Unlike the other cases, the server value is added to the locally held
						// balance, so the result depends on that balance already being correct:
						// 500 plus 200 gives 700.
						int points = dt.GetInt("transfer_points");
						balance = balance + points;
						UIManager.Instance.UpdateBalance(balance);
						Debug.Log(points);
						UIManager.Instance.UpdateStatusMsg("Rs." + points + " has be added to your balance.");
						break;
					case "init":
						Debug.Log("OnExtensionResponse : init");
						int id = dt.GetInt("id");
						Sfs2X.Entities.User user = SFSConnect.Instance.GetUserById(id);
						playerBonus = dt.GetBool("psa");
						balance = dt.GetInt("balance");
						int inPlay = dt.GetInt("inPlay");
						string spinNo = dt.GetInt("spin_no").ToString();
						int timer = dt.GetInt("sec");
						Debug.Log(timer + " game Timer init");
						List<SpinHistory> sh = new List<SpinHistory>();
						ISFSArray luckyArr = dt.GetSFSArray("result");
						foreach (ISFSObject lucky in luckyArr)
						{
							SpinHistory sp = new SpinHistory(lucky.GetText("lucky_no"), lucky.GetInt("bonus"));
							// When iswon is present, the entry is rebuilt with the extra flag;
							// otherwise the two-argument form stands.
							if (lucky.ContainsKey("iswon"))
								sp = new SpinHistory(lucky.GetText("lucky_no"), lucky.GetInt("bonus"), lucky.GetBool("iswon"));
							sh.Add(sp);
						}
						rules = dt.GetText("rules");
						singleBetLimit = dt.GetInt("single_bet_limit");
						doubleBetLimit = dt.GetInt("double_bet_limit");
						tripleBetLimit = dt.GetInt("triple_bet_limit");
						bool powerSpinMode = dt.GetBool("power_spin_mode");
						// Defaults to 1 when power spin mode is off; power_spin_value is read only
						// when the mode is on.
						int powerSpinValue = 1;
						if (powerSpinMode)
							powerSpinValue = dt.GetInt("power_spin_value");

						Debug.Log("powerSpinMode: " + powerSpinMode);
						Debug.Log("powerSpinValue: " + powerSpinValue);
						ISFSArray prizeArr = dt.GetSFSArray("prize_chips");
						if (prizeArr != null && prizeArr.Count > 0)
						{
							foreach (SFSObject prize in prizeArr)
							{
								int priceVal = prize.GetInt("prize");
								int section = prize.GetInt("section");

								// The first prize seen for a section is kept. Duplicates in one
								// message and later init messages never overwrite it, so section 1
								// at 90 followed by section 1 at 95 leaves 90.
								if (!betPriceMap.ContainsKey(section))
								{
									betPriceMap.Add(section, priceVal);
								}
							}
						}

						bool started = dt.GetBool("started");
						UIManager.Instance.UpdateInitResponse(userName, balance, inPlay, spinNo, timer, rules,singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, sh, started);
						break;
					case "timer":
						break;
					case "lucky":
						// powerSpinValue and powerSpinMode were declared in the init section. All
						// sections of a switch share one scope, so they are assigned afresh here
						// before use.
						powerSpinValue = dt.GetInt("psv");
						Debug.Log(powerSpinValue + " psv");

						playerBonus = dt.GetBool("psa");

						// Power spin counts as on only for values above 1: psv 1 gives false, and
						// 2 gives true.
						if (powerSpinValue > 1)
							powerSpinMode = true;
						else
							powerSpinMode = false;

						string luckyNo = dt.GetText("tc");

						Debug.Log("Lucky no : " + luckyNo);
						
						bool win = false;
						int totalWin = 0;
						int singWin = 0;
						int doubWin = 0;
						int tripWin = 0;
						int andarWin = 0;
						int baharWin = 0;


						TotalWinAmount totalWinAmt = new TotalWinAmount();                      
            
						// The win key alone marks a win. The three tier amounts are then required,
						// while the andhar and bahar amounts are optional and are set on
						// totalWinAmt only when present.
						if (dt.ContainsKey("win"))
						{
							win = true;
							totalWin = dt.GetInt("win");

							singWin = dt.GetInt("single_bet_won");
							doubWin = dt.GetInt("double_bet_won");
							tripWin = dt.GetInt("triple_bet_won");
                        
							totalWinAmt.singleWin = singWin;
							totalWinAmt.doubleWin = doubWin;
							totalWinAmt.tripleWin = tripWin;

                        
							if (dt.ContainsKey("andhar_bet_won"))
							{
								andarWin = dt.GetInt("andhar_bet_won");
								totalWinAmt.andarWin = andarWin;
							}

							if (dt.ContainsKey("bahar_bet_won"))
							{
								baharWin = dt.GetInt("bahar_bet_won");
								totalWinAmt.baharWin = baharWin;
							}

							// Balance is replaced only on a win; otherwise the balance already
							// held is passed to the UI.
							balance = dt.GetInt("balance");
						}
						string gid = dt.GetInt("gid").ToString();

						// The history is rebuilt from lucky_nos using only lucky_no and bonus; the
						// iswon flag read in init is not taken from this message.
						luckyArr = dt.GetSFSArray("lucky_nos");
						sh = new List<SpinHistory>();
						foreach (ISFSObject lucky in luckyArr)
						{
							SpinHistory sp = new SpinHistory(lucky.GetText("lucky_no"), lucky.GetInt("bonus"));
							sh.Add(sp);
						}

						UIManager.Instance.UpdateLuckyResponse(luckyNo, win, totalWin, totalWinAmt, sh, balance, gid, powerSpinMode, powerSpinValue);
						break;
					case "betting":
						// Keys are case-sensitive: init reads inPlay, while this and the following
						// bet commands read inplay.
						balance = dt.GetInt("balance");
						int inplay = dt.GetInt("inplay");
						UIManager.Instance.UpdateBettingResponse(dt, balance, inplay);
						break;
					case "double":
						ISFSArray arr = dt.GetSFSArray("seats");
						balance = dt.GetInt("balance");
						inPlay = dt.GetInt("inplay");
						UIManager.Instance.UpdateDoubleResponse(balance, inPlay, arr);
						break;
					case "clear":
						balance = dt.GetInt("balance");
						inplay = dt.GetInt("inplay");
						UIManager.Instance.UpdateClearResponse(balance, inplay);
						break;
					case "stop":
						Debug.Log("Game Stopped");
						// Same teardown as excessive lag in OnPingPong; keep the two in step when
						// changing either.
						RemoveListener();
						UIManager.Instance.ClearGame();
						UIManager.Instance.StopGame();
						StopAllCoroutines();
						SFSConnect.Instance.CancelInvoke();
						UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
						UIManager.Instance.EnableHeader(false);
						UIManager.Instance.RestLoginAndLobby(true, false);
						UIManager.Instance.frontPanel.SetActive(true);
						UIManager.Instance.retryConPanel.SetActive(true);
						UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
						UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
						UIManager.Instance.alertDialog.SetActive(true);
						break;
					case "bonus":
						break;
					case "reset":
						// Resets the power spin locals and refreshes rules and bet limits on this
						// component, but only the spin number and timer go to the UI. betPriceMap
						// keeps the values set by init.
						powerSpinMode = false;
						powerSpinValue = 1;
						prizeArr = dt.GetSFSArray("prize_chips");
						if (prizeArr != null && prizeArr.Count > 0)
						{
							foreach (SFSObject prize in prizeArr)
							{
								int priceVal = prize.GetInt("prize");
								int section = prize.GetInt("section");
							}
						}
						rules = dt.GetText("rules");
						singleBetLimit = dt.GetInt("single_bet_limit");
						doubleBetLimit = dt.GetInt("double_bet_limit");
						tripleBetLimit = dt.GetInt("triple_bet_limit");
						spinNo = dt.GetInt("spin_no").ToString();
						timer = dt.GetInt("sec");
						UIManager.Instance.UpdateResetResponse(spinNo, timer);
						break;
					case "history":
						break;
					case "max":
						break;
					case "reBet":
						ISFSArray reBetArr = dt.GetSFSArray("seats");
						balance = dt.GetInt("balance");
						inPlay = dt.GetInt("inplay");
						UIManager.Instance.UpdateRebetResponse(reBetArr,balance,inPlay);
						break;
					case "clrsb":
						balance = dt.GetInt("balance");
						string seatno = dt.GetText("seatno");
						int bet = dt.GetInt("bet");
						inPlay = dt.GetInt("inplay");
						UIManager.Instance.UpdateClrSbResponse(balance, seatno, bet, inPlay);
						break;
					case "betarr":
						ISFSArray betArr = dt.GetSFSArray("bets");
						inPlay = dt.GetInt("inplay");
						balance = dt.GetInt("balance");
						UIManager.Instance.UpdateBetArrResponse(betArr, inPlay, balance);
						break;
					case "clrmb":
						ISFSArray clrMbArr = dt.GetSFSArray("bets");
						balance = dt.GetInt("balance");
						inPlay = dt.GetInt("inplay");
						UIManager.Instance.UpdateClrMbResponse(clrMbArr, balance, inPlay);
						break;
					case "randomBet":
						ISFSArray randomBetArr = dt.GetSFSArray("bets");
						balance = dt.GetInt("balance");
						inPlay = dt.GetInt("inplay");
						UIManager.Instance.UpdateRandomBetResponse(randomBetArr, balance, inPlay);
						break;
					case "paySlip":
						ISFSArray sb_pay_slip = dt.GetSFSArray("sb_pay_slip");
						ISFSArray db_pay_slip = dt.GetSFSArray("db_pay_slip");
						ISFSArray tb_pay_slip = dt.GetSFSArray("tb_pay_slip");
						// The second argument is 1, 2 and 3 for the sb, db and tb slips, in that
						// order.
						UIManager.Instance.PopulatePaySlip(sb_pay_slip, 1);
						UIManager.Instance.PopulatePaySlip(db_pay_slip, 2);
						UIManager.Instance.PopulatePaySlip(tb_pay_slip, 3);
						break;
					case "bet":
						Debug.Log("balkance: " + dt.GetInt("balance"));
						Debug.Log("inplay: " + dt.GetInt("inplay"));
						balance = dt.GetInt("balance");
						int inp = dt.GetInt("inplay");
						UIManager.Instance.UpdateBetResponse(balance, inp);
						break;
					case "bet_not_saved":
						for (int i = 0; i < dt.GetKeys().Length; i++)
						{
							Debug.Log(dt.GetKeys().GetValue(i));
						}
						// Like max_bet, this balance is read as a long and narrowed to int.
						balance = (int)dt.GetLong("balance");
						UIManager.Instance.UpdateBetNotSavedResponse(balance);
						break;
					case "stop_betting":
						UIManager.Instance.UpdateStopBettingResponse();
						break;
				}
			}
			catch (Exception e)
			{
				Debug.Log("Exception handling response: " + e.Message + " >>> " + e.StackTrace);
			}
		}

		public void SendHistoryRequest()
		{

		}

		public void SendPaySlipRequest()
		{
		}

		public void SendSpawnRequest()
		{
			SFSObject obj = new SFSObject();
			// The command name is sent both as the request name and inside the payload under cmd.
			obj.PutUtfString("cmd", "spawnMe");
			SFSConnect.Instance.SendExtensionRequest("spawnMe", obj);
		}

		public void Disconnect()
		{
			Debug.Log("player ------------ Disconnect");
			// Detaches responses first, so this controller stops reacting to them before the
			// connection is closed.
			RemoveListener();
			SFSConnect.Instance.OnApplicationQuit();
		}
		private void OnApplicationQuit() {
			SFSConnect.Instance.OnApplicationQuit();
		}
	}
}
