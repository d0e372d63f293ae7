/*
 * Shows a paged list of a player's past game results, fetched from a web API as JSON.
 * OnGameSummaryPressed, OnViewReultPresed, OnRefreshPressed and ChangeReportPage each build the
 * same summary query from the user name, a from date, a to date and an offset, then start
 * loadData. loadData waits for the response and rebuilds gameSummary from its "normal" and
 * "printer" arrays. It also works out the page count at 100 entries per page and sets the paging
 * buttons. PrepareGameHistory then replaces the rows and sums the totals. currentOffset and
 * currentpageNumber are shared by the request builders and the row numbering, so they must be
 * updated before loadData draws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using Galnevio;
public class GameSummary : MonoBehaviour {

    /// <summary>
    /// The two calendars supply the from and to date strings used by every request except the one
    /// from OnGameSummaryPressed, which sends today for both.
    /// </summary>
    [Header("Calenders")]
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;
    [Space]
    public GameObject gameSummaryPrefab;
    /// <summary>
    /// Rows are parented under this object's GetChild(0).GetChild(0); clearing, sizing and
    /// positioning all use that same path.
    /// </summary>
    public GameObject gameSummaryContant;
    /// <summary>
    /// Holds the raw text of the last response, set by jsonDataParse just before loadData parses it
    /// as JSON.
    /// </summary>
    string data;
    public GameObject reportPanel;
    /// <summary>
    /// Looked up by name in JJResultProcess; names are a rank letter followed by a suit letter.
    /// </summary>
    public Sprite[] resultImages;
    /// <summary>
    /// Looked up by name in ResultProcess52C; names are a suit letter followed by a rank such as A,
    /// 10 or K.
    /// </summary>
    public Sprite[] resultImages52C;
    /// <summary>
    /// Rebuilt from scratch by loadData on each response, with normal entries first and printer
    /// entries after, and drawn in that order.
    /// </summary>
    public List<GameSummaryC> gameSummary = new List<GameSummaryC>();
    /// <summary>
    /// Number of 100-entry pages for the current query, computed in loadData from totalCount.
    /// </summary>
    public int totalPages;
    public int currentpageNumber;
    /// <summary>
    /// Count of entries on the page just loaded; normal and printer entries both add to it.
    /// </summary>
    public int totalCurrentEntry;
    /// <summary>
    /// Server offset of the first entry on the page, moved by 100 together with currentpageNumber;
    /// rows add it to their serial numbers and names.
    /// </summary>
    public int currentOffset;
    public Button increaseBtn;
    public Button decreaseBtn;
    public Text pageNumberTxt;
    /// <summary>
    /// Shown while a page change request is in flight and hidden by loadData once the response is
    /// done; Start hides it.
    /// </summary>
    public GameObject blocker;
    public Text playTotalT;
    public Text wonTotalT;
    public Text endPTotalT;
    /// <summary>
    /// Totals summed over the drawn rows and reset at the start of PopulateGameHistory.
    /// </summary>
    int playTotal;
    int wonTotal;
    int endPTotal;
    public Sprite desktopS;
    public Sprite printerS;
    public Sprite androidS;

    #region Image Set1 Processing
    /// <summary>
    /// Maps a two-character code to a sprite from resultImages. The first digit picks the rank J, Q
    /// or K (0 to 2), and the second picks the suit letter H, S, D or C (0 to 3). For "12" the name
    /// is "QD". Returns null when data is not exactly two characters long or no sprite has that
    /// name. If several sprites match, the last one wins.
    /// </summary>
    Sprite JJResultProcess (string data)
    {
        Sprite returnImage=null;
        if (data.Length==2)
        {
            string val1=string.Empty;
            string val2=string.Empty;
            switch(data.Substring(0,1))
            {
                case "0":
                    val1 = "J";
                    break;
                case "1":
                    val1="Q";
                    break;
                case "2":
                    val1="K";
                    break;
                default:
                    break;
            }
            switch(data.Substring(1,1))
            {
                case "0":
                    val2="H";
                    break;
                case "1":
                    val2="S";
                    break;
                case "2":
                    val2="D";
                    break;
                case "3":
                    val2="C";
                    break;
                default:
                    break;
            }
            foreach(Sprite s in resultImages)
            {
                if(s.name==(val1+val2))
                {
                    returnImage=s;
                }
            }
        }
        return returnImage;
    }
    #endregion

    #region Image Set2 Processing
    /// <summary>
    /// Maps a suit digit followed by a rank number to a sprite from resultImages52C. The first
    /// character picks the suit (0 H, 1 C, 2 D, 3 S), and the rest picks the rank, from 0 as A up
    /// to 12 as K. For "310" the suit is S and rank "10" gives J, so the name is "SJ"; "05" gives
    /// "H6". data needs at least two characters or Substring throws. A code outside these values
    /// leaves a letter empty and returns null unless a sprite has the shorter name.
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string val1=string.Empty;
        string val2=string.Empty;
        string Suit=data.Substring(0,1);
        string Value=data.Substring(1,1);
        // A three-character code carries a two-digit rank, so the rank is re-read from the last
        // two characters.
        if (data.Length==3)
        {
            Value=data.Substring(1,2);
        }
        switch(Suit)
        {
            case "0":
                val1="H";
                break;
            case "1":
                val1="C";
                break;
            case "2":
                val1="D";
                break;
            case "3":
                val1="S";
                break;
            default:
                break;
        }
        switch (Value)
        {
            case "0":
                val2="A";
                break;
            case "1":
                val2="2";
                break;
            case "2":
                val2="3";
                break;
            case "3":
                val2="4";
                break;
            case "4":
                val2="5";
                break;
            case "5":
                val2="6";
                break;
            case "6":
                val2="7";
                break;
            case "7":
                val2="8";
                break;
            case "8":
                val2="9";
                break;
            case "9":
                val2="10";
                break;
            case "10":
                val2="J";
                break;
            case "11":
                val2="Q";
                break;
            case "12":
                val2="K";
                break; 
                default:
                    break;
        }
        Sprite returnImage=null;
        foreach(Sprite s in resultImages52C)
        {
            if(s.name==(val1+val2))
            {
                returnImage=s;
            }
        }
        return returnImage;
    }
    #endregion

    #region Call backs Events
    /// <summary>
    /// Opens the panel on today's results. It clears the list, resets both calendars and destroys
    /// the old rows before sending the first page request.
    /// </summary>
    public void OnGameSummaryPressed()
    {
        this.gameObject.SetActive (true);

        reportPanel.SetActive (false);
        gameSummary.Clear ();
        gameHistory0.Reset ();
        gameHistory1.Reset ();
        foreach (Transform  t in gameSummaryContant.transform.GetChild(0).GetChild(0))
        {
            Destroy (t.gameObject);
        }
      

        string url = "http://games.example/central_admin_office/api/";
        // from and to are both today's local midnight as whole milliseconds since the Unix epoch,
        // so this request covers a single day; the "####" format drops any fraction.
        DateTime Jan1st1970 = new DateTime(1970, 1, 1);
        DateTime today=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
        TimeSpan javaSpan = today - Jan1st1970;
        string from = javaSpan.TotalMilliseconds.ToString("####");
        string to = javaSpan.TotalMilliseconds.ToString("####");
        Debug.Log (from+" "+to);
        // Starting at offset 0 and page 1 keeps row numbers and button states matched to the first
        // page.
        currentOffset=0;
        currentpageNumber=1;
        url+="playerGameSummary.php?username="+GameController.Instance.userName+"&fromDate="+from+"&toDate="+to+"&offset="+currentOffset;
        Debug.Log (url);
        WWW www = new WWW(url);
        StartCoroutine(loadData (www));
    }

    /// <summary>
    /// Requests the first page for the range chosen on the two calendars. It hides each calendar's
    /// first child and resets paging to offset 0, page 1.
    /// </summary>
    public void OnViewReultPresed()
    {
        string url = "http://games.example/central_admin_office/api/";


        gameHistory0.transform.GetChild (0).gameObject.SetActive (false);
        gameHistory1.transform.GetChild (0).gameObject.SetActive (false);
        string from = gameHistory0.date;
        string to = gameHistory1.date;
        string finalUrl = string.Empty;
        currentOffset=0;
        currentpageNumber=1;
        finalUrl = url;
        finalUrl+="playerGameSummary.php?username="+GameController.Instance.userName+"&fromDate="+from+"&toDate="+to+"&offset="+currentOffset;

        WWW www=new WWW(finalUrl);
        StartCoroutine(loadData(www));
    }

    /// <summary>
    /// Resets both calendars, reads their dates again and reloads with the current offset.
    /// currentpageNumber is left as it is.
    /// </summary>
    public void OnRefreshPressed()
    {
        string url = "http://games.example/central_admin_office/api/";


        gameHistory0.Reset ();
        gameHistory1.Reset ();
        gameHistory0.transform.GetChild (0).gameObject.SetActive (false);
        gameHistory1.transform.GetChild (0).gameObject.SetActive (false);
        string from = gameHistory0.date;
        string to = gameHistory1.date;
        string finalUrl = string.Empty;
        finalUrl=url;
        finalUrl+="playerGameSummary.php?username="+GameController.Instance.userName+"&fromDate="+from+"&toDate="+to+"&offset="+currentOffset;

        WWW www=new WWW(finalUrl);
        StartCoroutine(loadData(www));
    }
    #endregion

    /// <summary>
    /// Sorts List of Bets
    /// </summary>
    /// <returns>The bets.</returns>
    /// <param name="a">The bets to sort.</param>
    public List<Bets> Sort(List<Bets> a) 
    {
        // Bubble sort by seatNo read as an integer, ascending; the list is changed in place and
        // the same instance is returned. Each inner pass stops at Count - i, because the largest
        // remaining seat has already moved to the end. Seats that don't parse count as 0. For
        // example, seats "3","1","2" end as "1","2","3".
        int i,j;
        for(i=1;i<=a.Count;++i)
        {
            for(j=0;j<a.Count-i;++j)
            {
                if(ParseStrin(a[j].seatNo)>ParseStrin(a[j+1].seatNo))
                {
                    var temp=a[j];
                    a[j]=a[j+1];
                    a[j+1]=temp;
                }
            }
        }
        return a;
    }

    /// <summary>
    /// Returns the parsed integer, or 0 when data is null or not a valid int, since TryParse sets
    /// the out value to 0 on failure.
    /// </summary>
    int ParseStrin (string data)
    {
        int value;
        int.TryParse(data,out value);
        return value;
    }

    public void onGameSummaryClosed()
    {
        this.gameObject.SetActive (false);
    }


    /// <summary>
    /// loadData calls this only after isDone, so there it returns the response text; "not loaded"
    /// comes back only for a request that hasn't finished.
    /// </summary>
    string jsonDataParse(WWW www)
    {
        if (www.isDone){
            return www.text;
        }
        return "not loaded";
    }
    void Start ()
    {
        blocker.SetActive (false);
    }
    /// <summary>
    /// Steps one page forward or back over the calendar date range, moving currentOffset by 100
    /// together with the page number. It then requests that page and shows the blocker until
    /// loadData hides it. Forward is taken only while currentpageNumber is below totalPages. The
    /// request is still sent when no step was taken.
    /// </summary>
    public void ChangeReportPage(bool increase)
    {
        string url = "http://games.example/central_admin_office/api/";

        DateTime Jan1st1970 = new DateTime(1970, 1, 1);
        DateTime today=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
        TimeSpan javaSpan = today - Jan1st1970;
        string from = gameHistory0.date;
        string to = gameHistory1.date;
        Debug.Log (from+" "+to);
        if(increase)
        {
            if(currentpageNumber<totalPages && currentpageNumber>0)
            {
                currentOffset+=100;
                currentpageNumber+=1;
            }
        }
        else
        {
            if(currentpageNumber>0 && currentpageNumber<=totalPages)
            {
                Debug.Log (currentpageNumber+" page no "+totalCurrentEntry);
                currentOffset-=100;
                currentpageNumber-=1;
            }
        }
            
        url+="playerGameSummary.php?username="+GameController.Instance.userName+"&fromDate="+from+"&toDate="+to+"&offset="+currentOffset;
        Debug.Log (url);
        WWW www = new WWW(url);
        StartCoroutine(loadData (www));
        blocker.SetActive (true);
    }

    /// <summary>
    /// Coroutine that yields once per frame until the request completes, then turns the JSON
    /// response into gameSummary and redraws. The response needs a "totalCount" integer and a
    /// "data" object holding "normal" and "printer" arrays. A field that int.Parse or bool.Parse
    /// can't read throws and ends the coroutine before any row is drawn.
    /// </summary>
    IEnumerator loadData(WWW www)
    {
       
        while(!www.isDone )
        {
            yield return null;
        }
        blocker.SetActive (false);
        data=jsonDataParse(www);
        Debug.Log (www.url);
        JsonData jdata = JsonMapper.ToObject (data);
        string type;
        int playChip;
        int winchip;
        int gameId;
        string luckyNO;
        int bonusSpinVal;
        bool claimed;
        int ticketId;
        string ticketTime;
        bool cancelled;
        string spinTime;
        string 	gameName;
        string gameID = string.Empty;
        gameSummary.Clear ();
        double comm;
        totalCurrentEntry=0;
        JsonData summaryData= jdata["data"];
        int totalEntrys = (int)jdata ["totalCount"];
        totalPages = 0;
        Debug.Log (totalEntrys+" total entrys");
        // totalPages is totalCount divided by 100, rounded up. 250 gives 2 from the loop plus 1
        // for the remaining 50, so 3. 200 gives 1 from the loop plus 1 for the remaining 100, so
        // 2. 0 gives 0.
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }
        JsonData normaldata= summaryData["normal"];
        JsonData printdata= summaryData["printer"];
       
        // Normal entries carry their bets but no ticket data: the ticket fields stay 0, false or
        // empty, and comm stays 0.
        if (normaldata.Count > 0 )
        {
            for (int i = 0; i < normaldata.Count; i++)
            {
          
                type = normaldata [i] ["deviceType"].ToString ();
                totalCurrentEntry++;
                playChip = int.Parse (normaldata [i] ["playedChips"].ToString ());
                winchip = int.Parse (normaldata [i] ["winChips"].ToString ());
                gameId = int.Parse (normaldata [i] ["gameId"].ToString ());
                bonusSpinVal = int.Parse (normaldata [i] ["bonusSpinVal"].ToString ());
                luckyNO = normaldata [i] ["luckyNo"].ToString ();
                gameName=normaldata [i] ["gameName"].ToString ();
                gameID=gameId.ToString();
                 

            
 
                comm =0;
                // For the listed game names, the numeric id is split at half its length, rounded
                // down, and a two-letter code is inserted. 123456 with "TC" becomes "123TC456",
                // and 12345 with "DC" becomes "12DC345". Other names keep the plain number.
                switch (gameName)
                {
                    case "Play Jeeto":
                    case "Khelo Jeeto":
                    case "Play Smart":
                    case "Triple Chance X":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"TC"+second;
                            break;
                        }
                    case "Double Chance":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"DC"+second;
                            break;
                        }
                    case "Spin2win":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"SW"+second;
                            break;
                        }
                    case "Lucky Win":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"LW"+second;
                            break;
                        }
                    case "16 Card":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"SC"+second;
                            break;
                        }
                    case "52 Card TImer":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"FC"+second;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            

          

          
                ticketId=0;
                claimed=false;
                ticketTime=string.Empty;
                cancelled=false;
                spinTime=string.Empty;
                // Bets are grouped by seatNo length into single, pair and triple (1, 2 or 3
                // characters); seats of any other length are dropped. Each group is then sorted by
                // seat number.
                JsonData bets = normaldata[i]["bets"];
                List<Bets> betSingle = new List<Bets>();
                List<Bets> betPair = new List<Bets>();
                List<Bets> betTriple = new List<Bets>();
                for (int k = 0; k < bets.Count; k++)
                {
                    string seatNo;
                    int chips;
                    int prize;
                    seatNo=bets[k]["seatNo"].ToString();
                    chips=int.Parse(bets[k]["chips"].ToString());
                    prize=int.Parse(bets[k]["prize"].ToString());
                    Bets bet =new Bets(seatNo,chips,prize);
                    if(seatNo.Length==1)
                    {
                        betSingle.Add (bet);
                    }
                    else if (seatNo.Length==2)
                    {
                        betPair.Add (bet);
                    }
                    else if (seatNo.Length==3)
                    {
                        betTriple.Add (bet);
                    }
                }
                betSingle = Sort (betSingle);
                betPair = Sort (betPair);
                betTriple = Sort (betTriple);
                List<GroupBets> groupBets = new List<GroupBets> ();
                GameSummaryC game = new GameSummaryC(gameName,type,gameID,playChip,winchip,claimed,ticketId,betSingle,betPair,betTriple,luckyNO,bonusSpinVal,spinTime,ticketTime,cancelled,comm,groupBets);
            
                gameSummary.Add (game);
            }
        }
       
        // Printer entries also read ticketId, claimed, spinTime, ticketTime, cancelled and
        // stokezPoints (stored as comm), but their bet lists are passed empty.
        if (printdata.Count > 0 )
        {
            for (int i = 0; i < printdata.Count; i++)
            {
          
                type = printdata [i] ["deviceType"].ToString ();
                totalCurrentEntry++;
                playChip = int.Parse (printdata [i] ["playedChips"].ToString ());
                winchip = int.Parse (printdata [i] ["winChips"].ToString ());
                gameId = int.Parse (printdata [i] ["gameId"].ToString ());
                bonusSpinVal = int.Parse (printdata [i] ["bonusSpinVal"].ToString ());
                luckyNO = printdata [i] ["luckyNo"].ToString ();
                gameName=printdata [i] ["gameName"].ToString ();
                gameID=gameId.ToString();

                comm = double.Parse(printdata [i] ["stokezPoints"].ToString ());
                switch (gameName)
                {
                    case "Play Jeeto":
                    case "Khelo Jeeto":
                    case "Play Smart":
                    case "Triple Chance X":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"TC"+second;
                            break;
                        }
                    case "Double Chance":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"DC"+second;
                            break;
                        }
                    case "Spin2win":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"SW"+second;
                            break;
                        }
                    case "Lucky Win":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"LW"+second;
                            break;
                        }
                    case "16 Card":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"SC"+second;
                            break;
                        }
                    case "52 Card TImer":
                        {
                            int half= gameID.Length /2;
                            string first=gameID.Substring(0,half);
                            string second=gameID.Substring(half,gameID.Length-half);
                            gameID=first+"FC"+second;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                

 
                ticketId=int.Parse (printdata [i] ["ticketId"].ToString ());
                claimed=bool.Parse(printdata [i] ["claimed"].ToString ());
                spinTime=printdata [i] ["spinTime"].ToString ();
                ticketTime=printdata [i] ["ticketTime"].ToString ();
                cancelled=bool.Parse(printdata [i] ["cancelled"].ToString ());
                List<Bets> betSingle = new List<Bets>();
                List<Bets> betPair = new List<Bets>();
                List<Bets> betTriple = new List<Bets>();
                List<GroupBets> groupBets = new List<GroupBets> ();
                GameSummaryC game = new GameSummaryC(gameName,type,gameID,playChip,winchip,claimed,ticketId,betSingle,betPair,betTriple,luckyNO,bonusSpinVal,spinTime,ticketTime,cancelled,comm,groupBets);

                gameSummary.Add (game);
            }
        }
       
        // Button states: with more than one entry, back is off on page 1 and forward is off on the
        // last page. So page 1 of 3 enables only forward, 3 of 3 only back, and 2 of 3 both. With
        // zero or one entry, both are off.
        if (gameSummary.Count >1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                decreaseBtn.interactable = false;
                increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                decreaseBtn.interactable = false;
                increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                decreaseBtn.interactable = true;
                increaseBtn.interactable = false;
            }
            else
            {
                decreaseBtn.interactable = true;
                increaseBtn.interactable = true;
            }
        }
        else
        {
            decreaseBtn.interactable = false;
            increaseBtn.interactable = false;
            pageNumberTxt.text = "0";
        }
        pageNumberTxt.text=currentpageNumber+"";
        // Rows are drawn only after gameSummary and the paging state are updated, since row
        // numbers and names use currentOffset.
        PrepareGameHistory ();
      
    }

    #region Populate Game Summary
    /// <summary>
    /// Clears the existing rows under the content object, then creates new ones from gameSummary.
    /// </summary>
    void PrepareGameHistory()
    {
        ClearGameHistory (gameSummaryContant);
        PopulateGameHistory (gameSummary);
    }

    void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform t in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy (t.gameObject);
        }
    }
    /// <summary>
    /// Creates one prefab row per entry, fills its fields by child name, places it by index, and
    /// accumulates the played, won and end totals. The prefab must have children named SNoTxt,
    /// GameTxt, TicketID, BetTxt, GameIdTxt, WonTxt, EndPTxt, ClaimTxt, ResultTxt, DrawTimeTxt and
    /// TicketTimeTxt, or Find returns null and the access throws.
    /// </summary>
    void PopulateGameHistory(List<GameSummaryC> gameHistoryList)
    {
        int i = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        int endP =0;
        Vector2 objectSize = new Vector2 (743, 50);

        gameSummaryContant .transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (objectSize.x,objectSize.y*(gameHistoryList.Count + gameHistoryList.Count * 10));

        objectSize = new Vector2 (743, 70);
        // Content height ends up 70 per entry, and the content's local position is reset to its
        // origin.
        gameSummaryContant .transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (objectSize.x, (objectSize.y * gameHistoryList.Count));

        gameSummaryContant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);

        GameController game = GameController.Instance;
        foreach (GameSummaryC  g in gameHistoryList)
        {
            GameObject newObj = Instantiate (gameSummaryPrefab);
            newObj.transform.SetParent (gameSummaryContant.transform.GetChild(0).GetChild(0), false);

            // Serial numbers continue across pages: on the page with offset 100, the first row
            // shows 101.
            newObj.transform.Find("SNoTxt").GetComponent<Text>().text=(i+1+currentOffset).ToString();
            newObj.transform.Find ("GameTxt").GetChild (0).GetComponent<Text> ().text = g.gameName;
            // Device type D, P or M picks the desktop, printer or android icon; any other value
            // keeps the prefab's sprite.
            switch(g.deviceType)
            {
                case "D":
                    {
                        newObj.transform.Find ("GameTxt").GetChild (1).GetComponent<Image> ().sprite = desktopS;
                        break;
                    }
                case "P":
                    {
                        newObj.transform.Find ("GameTxt").GetChild (1).GetComponent<Image> ().sprite = printerS;
                        break;
                    }
                case "M":
                    {
                        newObj.transform.Find ("GameTxt").GetChild (1).GetComponent<Image> ().sprite = androidS;
                        break;
                    }
                default:
                    break;
            }
           
            // Only printer entries (P) show a ticket id, a ticket time and a claim status.
            if (g.deviceType == "P")
            {
                newObj.transform.Find("TicketID").GetComponent<Text>().text = g.ticketId.ToString();
            }
            else
            {
                newObj.transform.Find("TicketID").GetComponent<Text>().text = string.Empty;
            }
            newObj.transform.Find("BetTxt").GetComponent<Text>().text = g.playedChips.ToString();
            newObj.transform.Find("GameIdTxt").GetComponent<Text>().text = g.gameId;
            newObj.transform.Find("WonTxt").GetComponent<Text>().text = g.winChips.ToString();

                            // Played chips count unless the entry is cancelled. Won chips count
                            // only when the entry isn't cancelled and is either claimed or not
                            // from a printer. So an unclaimed printer ticket that played 50 and
                            // won 30 adds 50 to played and 0 to won, raising the end total by 50.
                            if (!g.cancelled) playTotal += g.playedChips;
            if ((g.claimed || g.deviceType != "P") && !g.cancelled) wonTotal += g.winChips;

            endP = g.playedChips - g.winChips;
            // The row's own end value is played minus won whatever the claim state; a cancelled
            // entry shows 0 and a red CANCELLED.
            if (!g.cancelled) {
                newObj.transform.Find ("EndPTxt").GetComponent<Text> ().text = (g.playedChips - g.winChips).ToString ();

                #region Claim Process
                // Printer claim status is NO WIN when nothing was won, otherwise DONE once claimed
                // and PENDING before that.
                if (g.deviceType == "P")
                {
                    if (g.winChips == 0) {
                        newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO WIN";
                        newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().color = Color.yellow;
                    } else {
                        if (g.claimed) {
                            newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "DONE";
                            newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().color = Color.green;
                        } else {
                            newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "PENDING";
                            newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().color = Color.blue;
                        }
                    }
                }
                else 
                {
                    newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
                }
                #endregion
            } else {
                newObj.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
                newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "CANCELLED";
                newObj.transform.Find ("ClaimTxt").GetComponent<Text> ().color = Color.red;
            }
            // In the result column, a bonusSpinVal of 1 shows as " -N" and any other value as a
            // multiplier, e.g. 2 gives " -2X". The two card games named here show a sprite built
            // from the lucky number, with the suffix beside it. Other games show the lucky number
            // as text and hide the image child.
            if (g.bonusSpinVal == 1)
            {
                switch (g.gameName)
                {
                    case "Jeeto Joker":
                        {
                            newObj.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
                            newObj.transform.Find ("ResultTxt").GetChild (0).gameObject.SetActive (true);
                            newObj.transform.Find ("ResultTxt").GetChild(0).GetComponent<Image>().sprite=JJResultProcess(g.luckyNo);
                            newObj.transform.Find ("ResultTxt").GetChild (0).GetChild (0).GetComponent<Text> ().text = " -N";
                            break;
                        }
                    case "52 Card":
                        {
                            newObj.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
                            newObj.transform.Find ("ResultTxt").GetChild (0).gameObject.SetActive (true);
                            newObj.transform.Find ("ResultTxt").GetChild(0).GetComponent<Image>().sprite=ResultProcess52C(g.luckyNo);
                            newObj.transform.Find ("ResultTxt").GetChild (0).GetChild (0).GetComponent<Text> ().text = " -N";
                            break;
                        }
                    default:
                        {
                            newObj.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -N";
                            newObj.transform.Find ("ResultTxt").GetChild (0).gameObject.SetActive (false);
                            break;
                        }
                    
                }
            }
            else
            {
                switch (g.gameName)
                {
                    case "Jeeto Joker":
                        {
                            newObj.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
                            newObj.transform.Find ("ResultTxt").GetChild (0).gameObject.SetActive (true);
                            newObj.transform.Find ("ResultTxt").GetChild(0).GetComponent<Image>().sprite=JJResultProcess(g.luckyNo);
                            newObj.transform.Find ("ResultTxt").GetChild (0).GetChild (0).GetComponent<Text> ().text = " -" + g.bonusSpinVal +  "X";
                            break;
                        }
                    case "52 Card":
                        {
                            newObj.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
                            newObj.transform.Find ("ResultTxt").GetChild (0).gameObject.SetActive (true);
                            newObj.transform.Find ("ResultTxt").GetChild(0).GetComponent<Image>().sprite=ResultProcess52C(g.luckyNo);
                            newObj.transform.Find ("ResultTxt").GetChild (0).GetChild (0).GetComponent<Text> ().text = " -" + g.bonusSpinVal +  "X";
                            break;
                        }
                    default:
                        {
                            newObj.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -" + g.bonusSpinVal +  "X";
                            newObj.transform.Find ("ResultTxt").GetChild (0).gameObject.SetActive (false);
                            break;
                        }
                    
                }
            }
            newObj.transform.Find("DrawTimeTxt").GetComponent<Text>().text = g.DrawTime;
            if (g.deviceType == "P")
            {
                newObj.transform.Find("TicketTimeTxt").GetComponent<Text>().text = g.ticketTime;
            }
            else
            {
                newObj.transform.Find("TicketTimeTxt").GetComponent<Text>().text = string.Empty;
            }
            // Rows are named by offset index plus H. Row 3 with offset 100 is named "103H",
            // because the two ints are added before the string is appended.
            newObj.name = i+currentOffset +"H";
            newObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
            // Rows stack downward by their own height plus a 10-unit gap: with height h, row 2
            // sits at y = -(2h + 20).
            newObj.GetComponent<RectTransform> ().localPosition = new Vector3 (0, -(i * newObj.GetComponent<RectTransform> ().sizeDelta.y + i * 10), 0);
              

           
           
           
            i++;
        }
           
        // The end total comes from the filtered sums, so it can differ from the sum of the rows'
        // own end values.
        endPTotal= playTotal - wonTotal;
        playTotalT.text= playTotal.ToString ();
        wonTotalT.text= wonTotal.ToString ();
        endPTotalT.text = endPTotal.ToString ();
    }
    #endregion
}
