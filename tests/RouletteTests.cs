/*
 * Drives the RT1 roulette game through a Session's text commands and checks the screen against the
 * server's settled rounds. The first test places and takes back chips, waits for the round to
 * settle, then compares its own computed payout with the server's round, the balance and the win
 * labels. The second turns keyboard input on through an environment variable and checks stake
 * limits. Both read values with Shown, which parses the output of a show command, and Number,
 * which turns that text into an int.
 */
using System;
using System.Linq;
using Xunit;

namespace Galnevio.Tests
{
    public class RouletteTests
    {
        [Fact]
        public void RT1_BetsOnANumberAndEvenSettleWithTheDrawAndTheBalance()
        {
            using (var s = new Session(round: 15))
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/RT1", "wait 5");
                // Betting closes at 10 seconds left: bet with at least 11 left.
                for (int i = 0; i < 30 && Number(s, "Canvas/GameR/Timer/Text") < 11; i++)
                    s.Run("wait 1");
                // Every later balance check is relative to this value, so the test holds for any
                // starting amount.
                int balance = Number(s, "Canvas/GameR/Balance");
                s.Run("click Canvas/GameR/Chips/Chip100", "click Canvas/GameR/Board/Numbers/17", "click Canvas/GameR/Board/Groups/EVEN");
                // A right click takes back the seat's last chip (10, not the chip now picked); 5 is left empty.
                s.Run("click Canvas/GameR/Chips/Chip10", "click Canvas/GameR/Board/Numbers/17", "click Canvas/GameR/Board/Groups/EVEN", "click Canvas/GameR/Board/Numbers/5", "click Canvas/GameR/Chips/Chip50",
                    "click Canvas/GameR/Board/Numbers/17 right", "click Canvas/GameR/Board/Groups/EVEN right", "click Canvas/GameR/Board/Numbers/5 right");
                // 100 each on 17 and EVEN, then 10 each on 17, EVEN and 5, makes 230 placed; the
                // three right clicks take the three 10s back, leaving 200 staked.
                Assert.Equal("100", Shown(s, "Canvas/GameR/Board/Groups/EVEN/Chips"));
                Assert.Null(Shown(s, "Canvas/GameR/Board/Numbers/5/Chips"));
                Assert.Equal(balance - 200, Number(s, "Canvas/GameR/Balance"));
                Assert.Equal("100", Shown(s, "Canvas/GameR/Board/Numbers/17/Chips"));
                // Escape with the info panel open leaves the game open.
                s.Run("click Canvas/GameR/InfoButton", "key Escape", "wait 1");
                Assert.Equal(balance - 200, Number(s, "Canvas/GameR/Balance"));
                s.Run("click Canvas/GameR/InfoPanel/CloseButton");

                // The win dialog shows for 3 s as the wheel stops, before the result.
                GameServer.SettledRound round = null;
                string result = null, dialog = null;
                // Polls once a second for up to 40 s until the server has a settled round for
                // player1 and the result text is shown; dialog keeps its last non-null text, so a
                // dialog that has since closed still counts.
                for (int i = 0; i < 40 && (round == null || string.IsNullOrEmpty(result)); i++)
                {
                    s.Run("wait 1");
                    lock (s.Server.Sync)
                        round = s.Server.Settled.SingleOrDefault(r => r.User == "player1");
                    result = Shown(s, "Canvas/GameR/ResultPanel/Result");
                    dialog = Shown(s, "Canvas/GameR/WinDialog/Win") ?? dialog;
                }
                Assert.NotNull(round);
                int lucky = int.Parse(round.Lucky);
                // The straight bet on 17 returns 36 × 100 = 3600 and EVEN returns 2 × 100 = 200,
                // and 0 and 37 are never even; for example lucky 20 gives 200, lucky 17 gives 3600
                // and lucky 37 gives 0.
                int win = (lucky == 17 ? 3600 : 0) + (lucky > 0 && lucky < 37 && lucky % 2 == 0 ? 200 : 0);
                Assert.Equal(win, round.Won);
                // The round reports the double zero as 37, and the result panel shows it as 00.
                Assert.Equal(lucky == 37 ? "00" : round.Lucky, result);
                Assert.Equal(balance - 200 + win, Number(s, "Canvas/GameR/Balance"));
                Assert.Equal((balance - 200 + win).ToString(), Shown(s, "Canvas/Header/Balance/Chips"));
                // On a loss the win label and the dialog are not shown at all, so Shown gives
                // null.
                Assert.Equal(win > 0 ? win.ToString() : null, Shown(s, "Canvas/GameR/Win"));
                Assert.Equal(win > 0 ? win.ToString() : null, dialog);
            }
        }

        // A group's chips count toward its limit (5000); a typed amount replaces a seat's stake, so
        // 4500 over 4000 is within the limit.
        [Fact]
        public void RT1_GroupAndReplacedStakesAreCheckedAgainstTheLimit()
        {
            const string G = "Canvas/GameR/Board/";
            // Keyboard input is on only for this test, and finally clears the variable so later
            // tests in the same process start without it.
            Environment.SetEnvironmentVariable("INPUT_TYPE", "INPUT_KEYBOARD");
            try
            {
                using (var s = new Session(round: 15))
                {
                    s.LogIn();
                    s.Run("click Canvas/Lobby/RT1", "wait 3");
                    for (int i = 0; i < 30 && Number(s, "Canvas/GameR/Timer/Text") < 12; i++)
                        s.Run("wait 1");
                    s.Run("click Canvas/GameR/Chips/Chip1000");
                    for (int i = 0; i < 6; i++)
                        s.Run("click " + G + "Groups/EVEN");
                    Assert.Equal("5000", Shown(s, G + "Groups/EVEN/Chips"));
                    Assert.Equal("5000", Shown(s, "Canvas/GameR/InPlay"));
                    s.Run("click Canvas/GameR/ClearButton", "click " + G + "Numbers/17", "key RightArrow",
                        "type " + G + "Numbers/20/Input 4000", "type " + G + "Numbers/20/Input 4500");
                    Assert.Equal("4500", Shown(s, G + "Numbers/20/Chips"));
                    Assert.Equal("5500", Shown(s, "Canvas/GameR/InPlay"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("INPUT_TYPE", null);
            }
        }

        // The text `show` prints for the object at path, or null when it is not shown.
        static string Shown(Session s, string path)
        {
            // Only a line that starts with the exact path followed by ": " counts, so lines for
            // children such as path/Chips are skipped.
            string line = s.Run("show " + path).Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
            return line == null ? null : line.Substring(path.Length + 2).TrimEnd('\r');
        }

        static int Number(Session s, string path)
        {
            int n;
            // Missing or non-numeric text reads as 0, so the timer loops keep waiting while the
            // timer is not shown.
            return int.TryParse(Shown(s, path), out n) ? n : 0;
        }
    }
}
