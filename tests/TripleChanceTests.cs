/*
 * Plays the TC1 triple chance game through Session commands. It covers joining a round and placing
 * chip, typed, row and random bets, then settling, repeating, doubling and closing. It also plays
 * a power spin and a round after the server restarts. Text reads the value that show prints for
 * one exact path, and Until polls it while frames run; both are internal so other test classes
 * reuse them. Within the long test, each balance and in-play total carries over from the steps
 * before it.
 */
using System;
using System.Linq;
using Xunit;

namespace Galnevio.Tests
{
    public class TripleChanceTests
    {
        const string G = "Canvas/Game90/";

        // The text shown at exactly PATH, or null when nothing is shown there.
        internal static string Text(Session s, string path)
        {
            string line = s.Run("show " + path).Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
            // Null when the path has no line of its own; an empty string when it is shown with no
            // text, as a cleared seat is.
            return line?.Substring(path.Length + 2).TrimEnd('\r');
        }

        // Lets the frames run until the text at PATH passes the check, for at most the given seconds.
        internal static string Until(Session s, string path, Func<string, bool> ok, int seconds)
        {
            // Four polls per second: with seconds set to 3 there are 12 checks, each followed by a
            // 0.25 s wait.
            for (int i = 0; i < seconds * 4; i++)
            {
                string text = Text(s, path);
                if (text != null && ok(text))
                    return text;
                s.Run("wait 0.25");
            }
            // Returns the last text even if it never passed, so the caller's assertion shows what
            // was actually there.
            return Text(s, path);
        }

        [Fact]
        public void JoinBetSettleRepeatDoubleAndClose()
        {
            using (var s = new Session(round: 20))
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/TC1");
                Assert.False(string.IsNullOrEmpty(Until(s, G + "txtTimer", t => t != "", 10)));
                Assert.Equal("1TC", Text(s, G + "txtRoomID"));
                Assert.Equal("10000", Text(s, "Canvas/Header/Balance/Chips"));
                // More than 6 seconds left gives the bets below time to land in this round.
                Assert.True(int.Parse(Text(s, G + "txtTimer")) > 6);

                // Chip 10 on a single, a double and a triple seat of tab 3, a row, a random bet.
                s.Run("click " + G + "Chips/Chip10", "click " + G + "singleBetContainer/7", "click " + G + "doubleBetContainer/47",
                    "click " + G + "Tabs/Tab3", "click " + G + "RightPanel/300Pan/InnerFrame/347", "click " + G + "DoubleRows/Row2");
                Assert.Equal("10", Text(s, G + "RightPanel/300Pan/InnerFrame/347/chipsTxt"));
                Assert.Equal("10", Text(s, G + "doubleBetContainer/25/chipsTxt"));
                // 130 = 10 each on seats 7, 47 and 347 plus 100 from Row2, which puts 10 on double
                // seats such as 25.
                Assert.Equal("130", Text(s, G + "txtInPlay"));
                s.Run("click " + G + "TripleRandom/Random5");
                // Random5 adds 40 more, and the balance falls by the whole 170 while the bets are
                // placed, before any settlement.
                Assert.Equal("170", Text(s, G + "txtInPlay"));
                Assert.Equal("9830", Text(s, "Canvas/Header/Balance/Chips"));

                // A typed amount replaces the stake; 0 clears the seat; too much shows its message.
                s.Run("click " + G + "singleBetContainer/7", "type " + G + "singleBetContainer/7/inputField 50");
                Assert.Equal("50", Text(s, G + "singleBetContainer/7/chipsTxt"));
                // 20000 is more than the 10000 balance; 6000 fits the balance but is over the bet
                // limit, and that message also opens the alert dialog.
                s.Run("type " + G + "singleBetContainer/7/inputField 20000");
                Assert.Equal("Not enough points.", Text(s, G + "txtMsg"));
                s.Run("type " + G + "singleBetContainer/7/inputField 6000");
                Assert.Equal("Maximum bet limit reached.", Text(s, G + "txtMsg"));
                Assert.Equal("Maximum bet limit reached.", Text(s, "Canvas/AlertDialog/Message"));
                s.Run("click Canvas/AlertDialog/CloseButton", "type " + G + "singleBetContainer/7/inputField 0");
                // Typing 0 clears the seat, so its chip text is still shown but empty.
                Assert.Equal("", Text(s, G + "singleBetContainer/7/chipsTxt"));
                s.Run("click " + G + "clearBtn");
                // Clear gives back all the stakes, returning the balance to 10000.
                Assert.Equal("0", Text(s, G + "txtInPlay"));
                Assert.Equal("10000", Text(s, "Canvas/Header/Balance/Chips"));

                // Ten singles: one of them wins 9 x 10.
                for (int i = 0; i < 10; i++)
                    s.Run("click " + G + "singleBetContainer/" + i);
                // Seats 0 to 9 at 10 each make 100 in play.
                Assert.Equal("100", Text(s, G + "txtInPlay"));
                s.Run("click " + G + "infoBtn");
                Assert.Equal("RULES", Text(s, G + "InfoPanel/Rules"));
                s.Run("click " + G + "InfoPanel/PayCheckButton");
                Assert.Equal("PAY CHECK", Text(s, G + "InfoPanel/PayCheck"));
                s.Run("click " + G + "InfoPanel/HistoryButton");
                Assert.Equal("HISTORY", Text(s, G + "InfoPanel/History"));
                s.Run("click " + G + "InfoPanel/CloseButton");

                // The accepted message, the win text and the result are awaited in that order as
                // the round runs out, each with room for a full round.
                Assert.Equal("Your bet has been accepted.", Until(s, G + "txtMsg", t => t.StartsWith("Your bet"), 20));
                Assert.Equal("100", Text(s, G + "txtInPlay"));
                Assert.Equal("WIN: 90", Until(s, G + "winTxt", t => t != "", 25));
                Assert.Equal("You win!", Text(s, G + "txtMsg"));
                Assert.Equal("90", Text(s, G + "winDialogTC/winTxt"));
                string lucky = Until(s, G + "Result", t => t != "", 3);
                Assert.Matches("^[0-9]{3}$", lucky);
                // The three rings show the result's digits from outer to inner, and His0 holds the
                // newest result.
                Assert.Equal(lucky, Text(s, G + "Highlight/Outer/Digit") + Text(s, G + "Highlight/Mid/Digit") + Text(s, G + "Highlight/Inner/Digit"));
                Assert.Equal(lucky, Text(s, G + "History/His0"));
                // 10000 − 100 staked + 90 won = 9990.
                Assert.Equal("9990", Text(s, "Canvas/Header/Balance/Chips"));

                // The next round starts clean; repeat, then double.
                Assert.Equal("2TC", Until(s, G + "txtRoomID", t => t == "2TC", 8));
                Assert.Equal("0", Text(s, G + "txtInPlay"));
                Assert.Equal("", Text(s, G + "singleBetContainer/3/chipsTxt"));
                s.Run("click " + G + "rebetBtn");
                Assert.Equal("100", Text(s, G + "txtInPlay"));
                s.Run("click " + G + "doubleUpBtn");
                Assert.Equal("20", Text(s, G + "singleBetContainer/3/chipsTxt"));
                // Rebet stakes last round's 100 again and double up adds another 100, so each seat
                // reaches 20: 9990 − 200 = 9790.
                Assert.Equal("9790", Text(s, "Canvas/Header/Balance/Chips"));

                s.Run("click Canvas/Header/CloseGameButton");
                Assert.Equal("TRIPLE CHANCE", Until(s, "Canvas/Lobby/TC1/Text", t => t != "", 5));
            }
        }

        // A power spin of 2 doubles the win, and the win dialog shows the server's multiplier.
        [Fact]
        public void APowerSpinWinShowsItsMultiplier()
        {
            using (var s = new Session(round: 12, power: 2))
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/TC1");
                Until(s, G + "txtTimer", t => t != "" && int.Parse(t) > 6, 30);
                s.Run("click " + G + "Chips/Chip10");
                for (int i = 0; i < 10; i++)
                    s.Run("click " + G + "singleBetContainer/" + i);
                // The 90 that ten singles win, doubled by power 2.
                Assert.Equal("180", Until(s, G + "winDialogTC/winTxt", t => t != "", 30));
                Assert.Equal("2X", Text(s, G + "winDialogTC/multiplierTxt"));
            }
        }

        [Fact]
        public void AfterALostConnectionInTheGameItOpensAgainAndPlaysARound()
        {
            using (var s = new Session(round: 12))
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/TC1");
                Assert.EndsWith("TC", Until(s, G + "txtRoomID", t => t != "", 10));
                // Stopping and restarting the server cuts the connection; after the wait the
                // player logs in again and reopens TC1 in the same running app.
                s.Server.Stop();
                s.Run("wait 1");
                s.StartServer();
                s.Run("wait 4");
                s.LogIn();
                s.Run("click Canvas/Lobby/TC1");
                Assert.EndsWith("TC", Until(s, G + "txtRoomID", t => t != "", 10));

                // Ten singles in a round with time to bet: one of them wins 9 x 10.
                Until(s, G + "txtTimer", t => t != "" && int.Parse(t) > 8, 30);
                s.Run("click " + G + "Chips/Chip10");
                for (int i = 0; i < 10; i++)
                    s.Run("click " + G + "singleBetContainer/" + i);
                Assert.Equal("WIN: 90", Until(s, G + "winTxt", t => t != "", 30));
            }
        }
    }
}
