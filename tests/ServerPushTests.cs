/*
 * Both tests run in a Session with TripleChanceTests' helpers. The first plays a round through the
 * card games helper and reads the win dialog, the wheel sprite, the header and the report. The
 * second sends transfers through the server's Operate command while TC1 is open and reads the
 * header.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Galnevio.Tests
{
    /// <summary>
    /// What the server stand-in brings about beyond the plain round: a power spin and an operator's
    /// transfer.
    /// </summary>
    public class ServerPushTests
    {
        [Fact]
        public void JeetoJokerPowerRoundPaysTwiceWithBadgeDialogAndReportBonus()
        {
            using (var s = new Session(round: 12, power: 2))
            {
                // Three columns cover every card: one pays 100 / 4 x 10 = 250, doubled.
                CardGamesTests.PlayRound(s, "JJ1", "GameJJ_PS", "Board/Columns/AK", "Board/Columns/AQ", "Board/Columns/AJ");
                Assert.Equal("2X", TripleChanceTests.Until(s, "Canvas/GameJJ_PS/winDialogJJ/powerTxt", t => t == "2X", 3));
                Assert.Equal("500", TripleChanceTests.Text(s, "Canvas/GameJJ_PS/winDialogJJ/winTxt"));
                Assert.Equal("2X", GameObject.Find("/Canvas/GameJJ_PS/Wheel/powerModeImg").GetComponent<Image>().sprite.name);
                // Against the 10000 a new session starts with, 10200 is a net gain of 200, meaning
                // 300 was staked against the 500 paid.
                Assert.Equal("10200", TripleChanceTests.Until(s, "Canvas/Header/Balance/Chips", t => t == "10200", 5));

                string report = s.Run("click Canvas/Header/ReportButton", "wait 1", "show Canvas/Report");
                Assert.Contains("Canvas/Report/Entries/Viewport/Content/0H/WonTxt: 500", report);
                // The result card text carries the power badge after leading spaces.
                Assert.Contains("Canvas/Report/Entries/Viewport/Content/0H/ResultTxt/Card/Text:  -2X", report);
            }
        }

        [Fact]
        public void OperatorTransferReachesTheHeaderBalance()
        {
            using (var s = new Session())
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/TC1", "wait 4");
                // Operate answers in text; a transfer to a user without a session is refused, and
                // player1's balance is still 10000 before its own transfer.
                Assert.Equal("player2 is not logged in", s.Server.Operate("transfer player2 500"));
                Assert.Equal("player1 balance 10500", s.Server.Operate("transfer player1 500"));
                // Half a second of frames lets the new balance reach the header before it is read.
                s.Run("wait 0.5");
                Assert.Equal("10500", TripleChanceTests.Text(s, "Canvas/Header/Balance/Chips"));
            }
        }
    }
}
