using System;
using Xunit;
using static Galnevio.Tests.TripleChanceTests;

namespace Galnevio.Tests
{
    /// <summary>
    /// Each game's key mapping with the INPUT_TYPE its code checks: a clicked seat, the arrows to its
    /// neighbours, an amount typed into the seat reached, then the shortcut keys.
    /// </summary>
    public class KeyboardTests : IDisposable
    {
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("INPUT_TYPE", null);
        }

        [Fact]
        public void TripleChance()
        {
            const string G = "Canvas/Game90/";
            Play("KEYBOARD", "TC1", G, "txtTimer", "txtInPlay", "0", "click " + G + "singleBetContainer/5", "key RightArrow",
                "type " + G + "singleBetContainer/6/inputField 50", "key DownArrow", "type " + G + "doubleBetContainer/06/inputField 20",
                "key Tab", "type " + G + "singleBetContainer/0/inputField 30");
        }

        [Fact]
        public void DoubleChance()
        {
            const string G = "Canvas/GameDC/";
            Play("KEYBOARD", "DC1", G, "txtTimer", "txtInPlay", "0", "click " + G + "singleBetContainer/5", "key LeftArrow",
                "type " + G + "singleBetContainer/4/inputField 50", "key DownArrow", "type " + G + "doubleBetContainer/04/inputField 20",
                "key Tab", "type " + G + "singleBetContainer/0/inputField 30");
        }

        [Fact]
        public void JeetoJoker()
        {
            const string G = "Canvas/GameJJ_PS/Board/Seats/";
            Play("KEY", "JJ1", "Canvas/GameJJ_PS/", "Timer", "InPlay", "0", "click " + G + "11", "key RightArrow", "type " + G + "12/Amount 50",
                "key DownArrow", "type " + G + "22/Amount 20", "key UpArrow", "key UpArrow", "type " + G + "02/Amount 30");
        }

        [Fact]
        public void SixteenCards()
        {
            const string G = "Canvas/Game16C/Board/Seats/";
            Play("KEYBOARD", "SC1", "Canvas/Game16C/", "Timer", "InPlay", "0", "click " + G + "11", "key LeftArrow", "type " + G + "10/Amount 50",
                "key DownArrow", "key DownArrow", "type " + G + "30/Amount 20", "key RightArrow", "type " + G + "31/Amount 30");
        }

        [Fact]
        public void FiftyTwoCards()
        {
            const string G = "Canvas/Game52C/Board/Cards/";
            Play("KEYBOARD", "FC1", "Canvas/Game52C/", "Timer", "InPlay", "0", "click " + G + "15", "key RightArrow", "type " + G + "16/inputField 50",
                "key UpArrow", "type " + G + "06/inputField 20", "key DownArrow", "key DownArrow", "type " + G + "26/inputField 30");
        }

        [Fact]
        public void JeetoVip36()
        {
            const string G = "Canvas/GameR/Board/Numbers/";
            Play("INPUT_KEYBOARD", "RT1", "Canvas/GameR/", "Timer/Text", "InPlay", "0", "click " + G + "17", "key RightArrow", "type " + G + "20/Input 50",
                "key DownArrow", "type " + G + "19/Input 20", "key LeftArrow", "key LeftArrow", "key LeftArrow", "key LeftArrow", "key LeftArrow",
                "key LeftArrow", "key LeftArrow", "type " + G + "0/Input 30");
        }

        // With INPUT_TYPE set: logs in, joins the room, waits for a round with time to bet, stakes the
        // 10 chip on a seat and moves, typing 50, 20 and 30 where the moves lead. Then D doubles the
        // stakes, C clears them, I opens the info panel, Escape closes it (leaving the game showing
        // inPlayAfterEscape) and a second Escape the game.
        static void Play(string inputType, string room, string game, string timer, string inPlay, string inPlayAfterEscape, params string[] moves)
        {
            Environment.SetEnvironmentVariable("INPUT_TYPE", inputType);
            using (var s = new Session())
            {
                s.LogIn();
                s.Run("click Canvas/Lobby/" + room);
                Until(s, game + timer, t => t != "" && int.Parse(t.Substring(t.LastIndexOf(':') + 1)) >= 8, 30);
                s.Run("click " + game + "Chips/Chip10");
                s.Run(moves);
                Assert.Equal("110", Text(s, game + inPlay));
                s.Run("key D");
                Assert.Equal("220", Text(s, game + inPlay));
                s.Run("key C");
                Assert.Equal("0", Text(s, game + inPlay));
                s.Run("key I");
                Assert.Equal("CLOSE", Text(s, game + "InfoPanel/CloseButton/Text"));
                s.Run("key Escape", "wait 2");
                Assert.Null(Text(s, game + "InfoPanel/CloseButton/Text"));
                Assert.Equal(inPlayAfterEscape, Text(s, game + inPlay));
                s.Run("key Escape", "wait 2");
                Assert.Null(Text(s, game + inPlay));
                Assert.False(string.IsNullOrEmpty(Text(s, "Canvas/Lobby/" + room + "/Text")));
            }
        }
    }
}
