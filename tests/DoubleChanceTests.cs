/*
 * Plays Double Chance rooms from the lobby through a Session, polling labels with Until and Text
 * imported from TripleChanceTests. One test joins a room and stakes by chip, double seat, column
 * and random bet. It then checks typed amounts and their limit messages, clearing, the info panel
 * and a settled round, then the next round's rebet and double, and finally closes back to the
 * lobby. A theory plays one round in each of three other rooms that share this board.
 */
using Xunit;
using static Galnevio.Tests.TripleChanceTests;

namespace Galnevio.Tests
{
    public class DoubleChanceTests
    {
        /// <summary>
        /// Path prefix of the game's canvas, prepended to every seat, button and label below.
        /// </summary>
        const string G = "Canvas/GameDC/";

        [Fact]
        public void JoinBetSettleRepeatDoubleAndClose()
        {
            using (var s = new Session(round: 20))
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/DC1");
                Assert.False(string.IsNullOrEmpty(Until(s, G + "txtTimer", t => t != "", 10)));
                Assert.Equal("1DC", Text(s, G + "txtRoomID"));
                Assert.Equal("10000", Text(s, "Canvas/Header/Balance/Chips"));
                // The first three characters of the timer text are dropped before parsing, and
                // more than 6 seconds must remain so the bets below land in this round.
                Assert.True(int.Parse(Text(s, G + "txtTimer").Substring(3)) > 6);

                s.Run("click " + G + "Chips/Chip10", "click " + G + "singleBetContainer/7", "click " + G + "doubleBetContainer/47",
                    "click " + G + "DoubleCols/Col3");
                // In-play 120 = 10 on single 7 + 10 on double 47 + 100 from Col3, which stakes 10
                // on each of ten double seats, 93 among them.
                Assert.Equal("10", Text(s, G + "doubleBetContainer/93/chipsTxt"));
                Assert.Equal("120", Text(s, G + "txtInPlay"));
                // In-play drops from 120 to 60, so the random bet replaces the earlier stakes
                // instead of adding to them; the balance follows: 10000 − 60 = 9940.
                s.Run("click " + G + "DoubleRandom/Random5");
                Assert.Equal("60", Text(s, G + "txtInPlay"));
                Assert.Equal("9940", Text(s, "Canvas/Header/Balance/Chips"));

                // Typing into a seat replaces its stake. 20000 exceeds the balance, 6000 exceeds
                // the per-bet limit, and after closing the alert, 0 empties the seat.
                s.Run("click " + G + "singleBetContainer/7", "type " + G + "singleBetContainer/7/inputField 50");
                Assert.Equal("50", Text(s, G + "singleBetContainer/7/chipsTxt"));
                s.Run("type " + G + "singleBetContainer/7/inputField 20000");
                Assert.Equal("Not enough points.", Text(s, G + "txtMsg"));
                s.Run("type " + G + "singleBetContainer/7/inputField 6000");
                Assert.Equal("Maximum bet limit reached.", Text(s, G + "txtMsg"));
                s.Run("click Canvas/AlertDialog/CloseButton", "type " + G + "singleBetContainer/7/inputField 0");
                Assert.Equal("", Text(s, G + "singleBetContainer/7/chipsTxt"));
                s.Run("click " + G + "clearBtn");
                Assert.Equal("0", Text(s, G + "txtInPlay"));

                // Ten on every single digit 0 to 9 makes 100 in play and guarantees a win. That
                // win is 90, leaving 10000 − 100 + 90 = 9990.
                for (int i = 0; i < 10; i++)
                    s.Run("click " + G + "singleBetContainer/" + i);
                Assert.Equal("100", Text(s, G + "txtInPlay"));
                s.Run("click " + G + "infoBtn");
                Assert.Equal("RULES", Text(s, G + "InfoPanel/Rules"));
                s.Run("click " + G + "InfoPanel/CloseButton");

                Assert.Equal("Your bet has been accepted.", Until(s, G + "txtMsg", t => t.StartsWith("Your bet"), 20));
                Assert.Equal("90", Until(s, G + "winTxt", t => t != "", 25));
                Assert.Equal("You win!", Text(s, G + "txtMsg"));
                string lucky = Until(s, G + "Result", t => t != "", 3);
                Assert.Matches("^[0-9]{2}$", lucky);
                // The drawn two-digit result must match the middle and inner highlight digits read
                // together, and must also head the history.
                Assert.Equal(lucky, Text(s, G + "Highlight/Mid/Digit") + Text(s, G + "Highlight/Inner/Digit"));
                Assert.Equal(lucky, Text(s, G + "History/His0"));
                Assert.Equal("9990", Text(s, "Canvas/Header/Balance/Chips"));
                Assert.Equal("90", Until(s, G + "betSlotInfoLayer/WinDialog(Clone)/totalWinTxt", t => t != "", 5));

                Assert.Equal("2DC", Until(s, G + "txtRoomID", t => t == "2DC", 6));
                Assert.Equal("0", Text(s, G + "txtInPlay"));
                // Rebet restores the last round's 10 on each single and Double makes each 20, so
                // in-play is 200 and the balance is 9990 − 200 = 9790.
                s.Run("click " + G + "rebetBtn", "click " + G + "doubleUpBtn");
                Assert.Equal("20", Text(s, G + "singleBetContainer/3/chipsTxt"));
                Assert.Equal("200", Text(s, G + "txtInPlay"));
                Assert.Equal("9790", Text(s, "Canvas/Header/Balance/Chips"));

                s.Run("click Canvas/Header/CloseGameButton");
                Assert.Equal("DOUBLE CHANCE", Until(s, "Canvas/Lobby/DC1/Text", t => t != "", 5));
            }
        }

        // Spin 2 Win, Double Chance Pro and Andar Bahar play on the Double Chance board.
        [Theory]
        [InlineData("STW1", "GameS2W")]
        [InlineData("AB1", "GameDC_AB")]
        [InlineData("ABC1", "GameAB")]
        public void JoinAndSettleOneRound(string room, string scene)
        {
            // The chip 50 on all ten singles puts 500 in play; the win of 450 leaves 10000 − 500 +
            // 450 = 9950. The 30 allowed for winTxt covers joining at any point of a round.
            string g = "Canvas/" + scene + "/";
            using (var s = new Session(round: 20))
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/" + room);
                Assert.False(string.IsNullOrEmpty(Until(s, g + "txtTimer", t => t != "", 10)));
                s.Run("click " + g + "Chips/Chip50");
                for (int i = 0; i < 10; i++)
                    s.Run("click " + g + "singleBetContainer/" + i);
                Assert.Equal("500", Text(s, g + "txtInPlay"));
                Assert.Equal("450", Until(s, g + "winTxt", t => t != "", 30));
                string lucky = Until(s, g + "Result", t => t != "", 3);
                Assert.Matches("^[0-9]{2}$", lucky);
                Assert.Equal("9950", Text(s, "Canvas/Header/Balance/Chips"));
            }
        }
    }
}
