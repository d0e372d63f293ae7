using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Galnevio.Tests
{
    /// <summary>
    /// Jeeto Joker, 16 Cards and 52 Cards from the lobby: a round with group bets covering every card
    /// and one single card, so it always wins; the draw, the win and the balance are checked. And a
    /// round of stakes at the limit, ending in bets the server refuses.
    /// </summary>
    public class CardGamesTests
    {
        [Fact]
        public void JeetoJokerRoundSettles()
        {
            using (var s = new Session(round: 12))
            {
                string lucky = PlayRound(s, "JJ1", "GameJJ_PS", "Board/Seats/21", "Board/Columns/AK", "Board/Columns/AQ", "Board/Columns/AJ");
                int win = 250 + (lucky == "21" ? 1000 : 0);
                Assert.Equal(new[] { "K", "Q", "J" }[lucky[0] - '0'], CardImage(s, "GameJJ_PS/Result/Value"));
                Assert.Equal(new[] { "H", "D", "C", "S" }[lucky[1] - '0'], CardImage(s, "GameJJ_PS/Result/Suit"));
                string shown = s.Run("show Canvas/GameJJ_PS");
                Assert.Contains("Canvas/GameJJ_PS/Win: " + win, shown);
                Assert.Contains("Canvas/GameJJ_PS/winDialogJJ/winTxt: " + win, shown);
                // The balance and the board are renewed by the reset, after the win dialog.
                shown = s.Run("wait 4", "show Canvas/GameJJ_PS");
                Assert.Contains("Canvas/GameJJ_PS/Balance: " + (10000 - 400 + win), shown);
                Assert.Contains("Canvas/GameJJ_PS/InPlay: 0", shown);
                Assert.Contains("Canvas/GameJJ_PS/Board/Seats/21/ChipValue(Clone)/Text: Play", shown);
            }
        }

        [Fact]
        public void SixteenCardsRoundSettles()
        {
            using (var s = new Session(round: 12))
            {
                string lucky = PlayRound(s, "SC1", "Game16C", "Board/Seats/31", "Board/Rows/AH", "Board/Rows/AD", "Board/Rows/AC", "Board/Rows/AS");
                int win = 350 + (lucky == "31" ? 1400 : 0);
                Assert.Equal(new[] { "A", "K", "Q", "J" }[lucky[0] - '0'], CardImage(s, "Game16C/Result/Value"));
                Assert.Equal(new[] { "H", "D", "C", "S" }[lucky[1] - '0'], CardImage(s, "Game16C/Result/Suit"));
                string shown = s.Run("show Canvas/Game16C");
                Assert.Contains("Canvas/Game16C/Win: " + win, shown);
                Assert.Contains("Canvas/Game16C/betSlotInfoLayer/WinDialog(Clone)/totalWinTxt: " + win, shown);
                // The balance and the board are renewed by the reset, after the win dialog.
                shown = s.Run("wait 4", "show Canvas/Game16C");
                Assert.Contains("Canvas/Game16C/Balance: " + (10000 - 500 + win), shown);
                Assert.Contains("Canvas/Game16C/InPlay: 0", shown);
            }
        }

        [Fact]
        public void FiftyTwoCardsRoundSettles()
        {
            using (var s = new Session(round: 12))
            {
                string lucky = PlayRound(s, "FC1", "Game52C", "Board/Cards/210", "Board/Rows/AH", "Board/Rows/AD", "Board/Rows/AC", "Board/Rows/AS");
                int win = 369 + (lucky == "210" ? 4800 : 0);
                string[] values = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
                Assert.Equal(new[] { "H", "D", "C", "S" }[lucky[0] - '0'], CardImage(s, "Game52C/Result/Suit"));
                string shown = s.Run("show Canvas/Game52C");
                Assert.Contains("Canvas/Game52C/Win: " + win, shown);
                Assert.Contains("Canvas/Game52C/betSlotInfoLayer/WinDialog(Clone)/totalWinTxt: " + win, shown);
                // The balance and the board are renewed by the reset, after the win dialog.
                shown = s.Run("wait 4", "show Canvas/Game52C");
                Assert.Contains("Canvas/Game52C/Result/Value: " + values[int.Parse(lucky.Substring(1))], shown);
                Assert.Contains("Canvas/Game52C/History/H0/Card/Value: " + values[int.Parse(lucky.Substring(1))], shown);
                Assert.Contains("Canvas/Game52C/Balance: " + (10000 - 500 + win), shown);
                Assert.Contains("Canvas/Game52C/InPlay: 0", shown);
            }
        }

        [Fact]
        public void JeetoJokerStakesKeepTheirLimitsAndARefusalIsRefunded()
        {
            PlayStakes("KEY", "JJ1", "GameJJ_PS", "Board/Seats/11", "RightArrow", "Board/Seats/12", "Amount", "Board/Columns/AK", "ChipValue(Clone)/Text");
        }

        [Fact]
        public void SixteenCardsStakesKeepTheirLimitsAndARefusalIsRefunded()
        {
            PlayStakes("KEYBOARD", "SC1", "Game16C", "Board/Seats/11", "LeftArrow", "Board/Seats/10", "Amount", "Board/Rows/AH", "ChipValue(Clone)/Text");
        }

        [Fact]
        public void FiftyTwoCardsStakesKeepTheirLimitsAndARefusalIsRefunded()
        {
            PlayStakes("KEYBOARD", "FC1", "Game52C", "Board/Cards/15", "RightArrow", "Board/Cards/16", "inputField", "Board/Rows/AH", "Chip/Text");
        }

        // One round (limit 5000 a stake): a random bet of the whole balance is no partial one;
        // typing 2600 over a seat's 3000 replaces it; Double, with that seat's 5200 over the
        // limit, doubles no seat; a sixth 1000 on a group is refused; and when the operator takes
        // 2400, the server refuses the 7700 sent at stop_betting and the board gives it back.
        static void PlayStakes(string inputType, string room, string game, string seat, string key, string typed, string field, string group, string chip)
        {
            Environment.SetEnvironmentVariable("INPUT_TYPE", inputType);
            try
            {
                using (var s = new Session(round: 12))
                {
                    string g = "Canvas/" + game + "/";
                    Join(s, room, game);
                    string shown = s.Run("click " + g + "Chips/Chip1000", "click " + g + "Random/Random10", "show " + g + "InPlay", "show Canvas/AlertDialog");
                    Assert.Contains(g + "InPlay: 10000", shown);
                    Assert.DoesNotContain("NOT ENOUGH POINTS", shown);
                    s.Run("click " + g + "ClearButton", "click " + g + "Chips/Chip100", "click " + g + seat, "key " + key,
                        "type " + g + typed + "/" + field + " 3000", "type " + g + typed + "/" + field + " 2600");
                    Assert.Contains(g + typed + "/" + chip + ": 2600", s.Run("show " + g + typed));
                    shown = s.Run("key D", "show Canvas/" + game);
                    Assert.Contains(g + seat + "/" + chip + ": 100", shown);
                    Assert.Contains(g + "InPlay: 2700", shown);
                    s.Run("click " + g + "Chips/Chip1000");
                    s.Run(Enumerable.Repeat("click " + g + group, 6).ToArray());
                    shown = s.Run("show Canvas/" + game);
                    Assert.Contains(g + group + "/" + chip + ": 5000", shown);
                    Assert.Contains(g + "InPlay: 7700", shown);
                    Assert.Contains(g + "Balance: 2300", shown);
                    s.Server.Operate("transfer player1 -2400");
                    shown = s.Run("wait " + (SecondsLeft(s, game) - 3), "show Canvas/" + game);
                    Assert.Contains(g + "InPlay: 0", shown);
                    Assert.Contains(g + "Balance: 7600", shown);
                    Assert.Equal(7600, Galnevio.GameController.Instance.balance);
                    Assert.DoesNotContain(g + seat + "/" + chip + ": 100", shown);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("INPUT_TYPE", null);
            }
        }

        // Logs in, joins the room, waits for a round with time to bet, stakes the 100 chip on each
        // seat, waits past the reveal and returns the server's draw.
        internal static string PlayRound(Session s, string room, string game, params string[] seats)
        {
            int left = Join(s, room, game);
            s.Run("click Canvas/" + game + "/Chips/Chip100");
            s.Run(seats.Select(seat => "click Canvas/" + game + "/" + seat).ToArray());
            Assert.Contains("Canvas/" + game + "/InPlay: " + 100 * seats.Length, s.Run("show Canvas/" + game + "/InPlay"));
            s.Run("wait " + (left + 14));
            lock (s.Server.Sync)
                return s.Server.Settled.Last().Lucky;
        }

        // Logs in, joins the room and waits for a round with at least 8 s to bet; returns them.
        static int Join(Session s, string room, string game)
        {
            s.LogIn();
            string joined = s.Run("click Canvas/Lobby/" + room, "wait 4", "show Canvas/" + game);
            Assert.Contains("Canvas/" + game + "/Balance: 10000", joined);
            Assert.Contains("Canvas/" + game + "/RoomID: ", joined);
            int left = SecondsLeft(s, game);
            for (int i = 0; left < 8 && i < 40; i++)
            {
                s.Run("wait 1");
                left = SecondsLeft(s, game);
            }
            return left;
        }

        static int SecondsLeft(Session s, string game)
        {
            string timer = s.Run("show Canvas/" + game + "/Timer").Trim();
            return int.Parse(timer.Substring(timer.LastIndexOf(':') + 1));
        }

        static string CardImage(Session s, string path)
        {
            return GameObject.Find("/Canvas/" + path).GetComponent<Image>().sprite.name;
        }
    }
}
