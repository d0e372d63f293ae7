// Stand-in for the game server: a game room running its own timed rounds.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>
    /// A round: countdown of roundLength seconds, stop_betting at stopAt seconds left, the draw at 0,
    /// then reset after the client's reveal time. Flat bets {seat, bet} (TC/DC boards) win when the
    /// draw ends with the seat, prize by seat length; group bets {group_id, seats, bet} win
    /// bet / seats x prize of section 1 when the draw is one of the seats, or, given odds by numbers
    /// covered, bet x (odds + 1). The round's power value (1: none) multiplies every win.
    /// </summary>
    public class GameRoom
    {
        public readonly int Id;
        public readonly string Name;
        public readonly List<Session> Players = new List<Session>();

        private readonly string gameName;
        private readonly Func<string> draw;
        private readonly int[] prizes;
        private readonly int[] limits;
        private readonly int stopAt;
        private readonly int reveal;
        private readonly int roundLength;
        private readonly List<SettledRound> settled;
        private readonly Func<int> power;
        private readonly Func<int, int> odds;
        private readonly List<(string Lucky, int Bonus)> history = new List<(string Lucky, int Bonus)>();
        // Joined after stop_betting with betting still open on their client (more than 5 s left).
        private readonly HashSet<Session> lateJoined = new HashSet<Session>();
        private readonly Dictionary<Account, List<(List<string> Seats, int Stake, int Section, bool Flat)>> bets = new Dictionary<Account, List<(List<string> Seats, int Stake, int Section, bool Flat)>>();
        private int spinNo = 1;
        private DateTime roundEnd;
        private DateTime resetAt;
        private bool stopSent;
        private bool drawn;
        private int roundPower;

        public GameRoom(int id, string name, string gameName, Func<string> draw, int[] prizes, int[] limits, int stopAt, int reveal, int roundLength, List<SettledRound> settled, Func<int> power, Func<int, int> odds = null)
        {
            Id = id;
            Name = name;
            this.gameName = gameName;
            this.draw = draw;
            this.prizes = prizes;
            this.limits = limits;
            this.stopAt = stopAt;
            this.reveal = reveal;
            this.roundLength = roundLength;
            this.settled = settled;
            this.power = power;
            this.odds = odds;
            roundEnd = DateTime.UtcNow.AddSeconds(roundLength);
            roundPower = power();
        }

        public void Tick(DateTime now)
        {
            if (drawn)
            {
                if (now < resetAt)
                    return;
                spinNo++;
                roundEnd = now.AddSeconds(roundLength);
                drawn = stopSent = false;
                roundPower = power();
                bets.Clear();
                foreach (Session p in Players)
                    p.Ext("reset", Round(now));
                return;
            }
            double left = (roundEnd - now).TotalSeconds;
            if (!stopSent && left <= stopAt)
            {
                stopSent = true;
                foreach (Session p in Players)
                    p.Ext("stop_betting", new SFSObject());
            }
            // The client sends its bets on stop_betting: a late joiner gets its own when a client
            // joining now would start locked.
            if (lateJoined.Count > 0 && left <= 5)
            {
                foreach (Session p in lateJoined.Where(Players.Contains))
                    p.Ext("stop_betting", new SFSObject());
                lateJoined.Clear();
            }
            if (left <= 0)
                Draw(now);
        }

        public SFSObject Init(Session s, DateTime now)
        {
            SFSObject o = Round(now);
            if (stopSent && !drawn && SecondsLeft(now) > 5)
                lateJoined.Add(s);
            o.PutInt("id", s.Id);
            o.PutBool("psa", roundPower > 1);
            o.PutInt("balance", s.Account.Balance);
            o.PutInt("inPlay", InPlay(s.Account));
            o.PutSFSArray("result", History());
            o.PutBool("power_spin_mode", roundPower > 1);
            o.PutInt("power_spin_value", roundPower);
            o.PutBool("started", !drawn);
            return o;
        }

        public void Bet(Session s, ISFSObject data)
        {
            Account a = s.Account;
            var placed = new List<(List<string> Seats, int Stake, int Section, bool Flat)>();
            bool ok = !drawn;
            int total = 0;
            foreach (ISFSObject e in data.GetSFSArray("bets"))
            {
                List<string> seats = new List<string>();
                bool flat = !e.ContainsKey("seats");
                if (flat)
                    seats.Add(e.GetText("seat"));
                else
                    foreach (ISFSObject seat in e.GetSFSArray("seats"))
                        seats.Add(seat.GetText("seat"));
                int section = flat ? seats[0].Length : 1;
                int stake = e.GetInt("bet");
                // A seat cleared or undone to 0 stays in the client's list with a stake of 0.
                if (stake == 0)
                    continue;
                ok &= stake > 0 && section <= prizes.Length && stake <= limits[section - 1];
                total += stake;
                placed.Add((seats, stake, section, flat));
            }
            if (!ok || total > a.Balance)
            {
                SFSObject refused = new SFSObject();
                refused.PutLong("balance", a.Balance);
                s.Ext("bet_not_saved", refused);
                return;
            }
            a.Balance -= total;
            if (!bets.ContainsKey(a))
                bets[a] = new List<(List<string> Seats, int Stake, int Section, bool Flat)>();
            bets[a].AddRange(placed);
            SFSObject reply = new SFSObject();
            reply.PutInt("balance", a.Balance);
            reply.PutInt("inplay", InPlay(a));
            s.Ext("bet", reply);
        }

        // Takes back the account's bets of this round, its stakes returned.
        public void GiveBack(Account a)
        {
            if (drawn)
                return;
            a.Balance += InPlay(a);
            bets.Remove(a);
        }

        private void Draw(DateTime now)
        {
            drawn = true;
            resetAt = now.AddSeconds(reveal);
            string lucky = draw();
            history.Insert(0, (lucky, roundPower));
            if (history.Count > 10)
                history.RemoveAt(10);
            Dictionary<Account, int[]> wins = new Dictionary<Account, int[]>();
            foreach (var pair in bets)
            {
                SettledRound round = new SettledRound { User = pair.Key.Name, GameName = gameName, GameId = spinNo, DeviceType = pair.Key.DeviceType, Lucky = lucky, Bonus = roundPower };
                int[] won = new int[3];
                foreach (var bet in pair.Value)
                {
                    round.Played += bet.Stake;
                    foreach (string seat in bet.Seats)
                    {
                        bool hit = bet.Flat ? lucky.EndsWith(seat) : seat == lucky;
                        int prize = !hit ? 0
                            : odds != null ? bet.Stake * (odds(bet.Seats.Count) + 1) * roundPower
                            : bet.Stake * prizes[bet.Section - 1] / bet.Seats.Count * roundPower;
                        won[bet.Section - 1] += prize;
                        round.Bets.Add((seat, bet.Stake / bet.Seats.Count, prize));
                    }
                }
                round.Won = won.Sum();
                pair.Key.Balance += round.Won;
                wins[pair.Key] = won;
                settled.Add(round);
            }
            foreach (Session p in Players)
            {
                SFSObject o = new SFSObject();
                o.PutInt("psv", roundPower);
                o.PutBool("psa", roundPower > 1);
                o.PutText("tc", lucky);
                o.PutInt("gid", spinNo);
                o.PutSFSArray("lucky_nos", History());
                int[] won;
                if (wins.TryGetValue(p.Account, out won) && won.Sum() > 0)
                {
                    o.PutInt("win", won.Sum());
                    o.PutInt("single_bet_won", won[0]);
                    o.PutInt("double_bet_won", won[1]);
                    o.PutInt("triple_bet_won", won[2]);
                    o.PutInt("balance", p.Account.Balance);
                }
                p.Ext("lucky", o);
            }
        }

        // The keys init and reset share.
        private SFSObject Round(DateTime now)
        {
            SFSObject o = new SFSObject();
            SFSArray chips = new SFSArray();
            for (int i = 0; i < prizes.Length; i++)
            {
                SFSObject chip = new SFSObject();
                chip.PutInt("prize", prizes[i]);
                chip.PutInt("section", i + 1);
                chips.AddSFSObject(chip);
            }
            o.PutSFSArray("prize_chips", chips);
            o.PutText("rules", Name + ": " + string.Join(", ", prizes.Select((p, i) => "section " + (i + 1) + " pays " + p + "x")));
            o.PutInt("single_bet_limit", limits[0]);
            o.PutInt("double_bet_limit", limits[1]);
            o.PutInt("triple_bet_limit", limits[2]);
            o.PutInt("spin_no", spinNo);
            o.PutInt("sec", SecondsLeft(now));
            return o;
        }

        private SFSArray History()
        {
            SFSArray list = new SFSArray();
            foreach (var entry in history)
            {
                SFSObject o = new SFSObject();
                o.PutText("lucky_no", entry.Lucky);
                o.PutInt("bonus", entry.Bonus);
                list.AddSFSObject(o);
            }
            return list;
        }

        private int InPlay(Account a)
        {
            return bets.ContainsKey(a) ? bets[a].Sum(b => b.Stake) : 0;
        }

        // Rounded down, so the client's own countdown reaches 0 no later than the draw.
        private int SecondsLeft(DateTime now)
        {
            return Math.Max(0, (int)(roundEnd - now).TotalSeconds);
        }
    }
}
