// Stand-in for the game server: one player's settled round, kept for the report API.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class SettledRound
    {
        public string User;
        public string GameName;
        public int GameId;
        public string DeviceType;
        public string Lucky;
        // The round's power value, 1 when it was no power spin.
        public int Bonus;
        public int Played;
        public int Won;
        public List<(string Seat, int Chips, int Prize)> Bets = new List<(string Seat, int Chips, int Prize)>();

        // The local day as the client sends fromDate/toDate: milliseconds from 1970-01-01 to midnight.
        public long Day = (long)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalMilliseconds;
    }
}
