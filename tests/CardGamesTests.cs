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
    /// and one single card, so it always wins; the draw, the win and the balance are checked.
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

        // Logs in, joins the room, waits for a round with time to bet, stakes the 100 chip on each
        // seat, waits past the reveal and returns the server's draw.
        internal static string PlayRound(Session s, string room, string game, params string[] seats)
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
            s.Run("click Canvas/" + game + "/Chips/Chip100");
            s.Run(seats.Select(seat => "click Canvas/" + game + "/" + seat).ToArray());
            Assert.Contains("Canvas/" + game + "/InPlay: " + 100 * seats.Length, s.Run("show Canvas/" + game + "/InPlay"));
            s.Run("wait " + (left + 14));
            lock (s.Server.Sync)
                return s.Server.Settled.Last().Lucky;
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
