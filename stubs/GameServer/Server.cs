// Stand-in for the game server: connections, login, lobby and the extension commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    public class Server
    {
        public readonly object Sync = new object();
        public readonly List<SettledRound> Settled = new List<SettledRound>();

        private readonly Dictionary<string, Account> accounts;
        private readonly List<Session> sessions = new List<Session>();
        private readonly List<GameRoom> rooms;
        private readonly string version;
        private readonly bool maintenance;
        private int lastUserId;
        private TcpListener listener;

        /// <summary>
        /// power: 0 makes about one round in ten of the rooms whose client shows power spins a power
        /// spin of 2 or 3; N makes every round of those rooms a power spin of N.
        /// </summary>
        public Server(Dictionary<string, Account> accounts, int roundLength, string version, bool maintenance, int power = 0)
        {
            this.accounts = accounts;
            this.version = version;
            this.maintenance = maintenance;
            Random r = Random.Shared;
            Func<string> twoDigits = () => r.Next(100).ToString("D2");
            int[] dcPrizes = { 9, 90 };
            int[] boardLimits = { 5000, 2000, 1000 };
            int[] groupLimits = { 5000, 5000, 5000 };
            Func<int> powered = power > 0 ? () => power : () => r.Next(10) == 0 ? r.Next(2, 4) : 1;
            Func<int> none = () => 1;
            // GameR.winPrizes: the odds to 1 by numbers covered.
            Dictionary<int, int> rouletteOdds = new Dictionary<int, int> { [1] = 35, [2] = 17, [3] = 11, [4] = 8, [5] = 6, [6] = 5, [12] = 2, [18] = 1 };
            rooms = new List<GameRoom>
            {
                new GameRoom(1, "TC1", "Triple Chance X", () => r.Next(1000).ToString("D3"), new[] { 9, 90, 900 }, boardLimits, 5, 12, roundLength, Settled, powered),
                new GameRoom(2, "DC1", "Double Chance", twoDigits, dcPrizes, boardLimits, 5, 14, roundLength, Settled, powered),
                // The card games show the drawn card 8 s into the reveal and open the win dialog 4 s later.
                new GameRoom(3, "JJ1", "Jeeto Joker", () => r.Next(3) + "" + r.Next(4), new[] { 10 }, groupLimits, 5, 15, roundLength, Settled, powered),
                new GameRoom(4, "SC1", "16 Card", () => r.Next(4) + "" + r.Next(4), new[] { 14 }, groupLimits, 5, 15, roundLength, Settled, powered),
                new GameRoom(5, "FC1", "52 Card", () => r.Next(4) + "" + r.Next(13), new[] { 48 }, groupLimits, 5, 15, roundLength, Settled, powered),
                // RT1 shows the result and the win marker 10-11 s into its reveal, then 3 s for its win dialog.
                new GameRoom(6, "RT1", "Roulette", () => r.Next(38).ToString(), new[] { 36 }, groupLimits, 10, 14, roundLength, Settled, none, n => rouletteOdds.GetValueOrDefault(n)),
                new GameRoom(7, "STW1", "Spin2win", twoDigits, dcPrizes, boardLimits, 5, 14, roundLength, Settled, none),
                new GameRoom(8, "AB1", "Double Chance Pro", twoDigits, dcPrizes, boardLimits, 5, 14, roundLength, Settled, none),
                new GameRoom(9, "ABC1", "Andar Bahar Classic", twoDigits, dcPrizes, boardLimits, 5, 14, roundLength, Settled, none),
            };
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            // Stop ends the accepting with a SocketException.
            new Thread(() => { try { Accept(listener); } catch (SocketException) { } }) { IsBackground = true }.Start();
            new Thread(Tick) { IsBackground = true }.Start();
        }

        // Goes down as a lost server would: no new connections, and each client's connection ends.
        public void Stop()
        {
            listener.Stop();
            lock (Sync)
                foreach (Session s in sessions)
                    s.Client.Client.Shutdown(SocketShutdown.Both);
        }

        private void Accept(TcpListener listener)
        {
            while (true)
            {
                Session s = new Session(listener.AcceptTcpClient());
                lock (Sync)
                    sessions.Add(s);
                new Thread(() => Serve(s)) { IsBackground = true }.Start();
            }
        }

        private void Tick()
        {
            while (true)
            {
                Thread.Sleep(100);
                lock (Sync)
                    foreach (GameRoom room in rooms)
                        room.Tick(DateTime.UtcNow);
            }
        }

        private void Serve(Session s)
        {
            StreamReader reader = new StreamReader(s.Client.GetStream());
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (Sync)
                    {
                        // A message the server cannot handle is logged and dropped.
                        try
                        {
                            Handle(s, JsonNode.Parse(line).AsObject());
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("dropped " + line + ": " + e.Message);
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (Sync)
            {
                LeaveGame(s);
                sessions.Remove(s);
            }
            s.Client.Close();
        }

        private void Handle(Session s, JsonObject msg)
        {
            switch ((string)msg["t"])
            {
                case "ping":
                    s.Send(new JsonObject { ["t"] = "pong" });
                    break;
                case "login":
                    Login(s, (string)msg["user"], (string)msg["pw"], WireCodec.Decode(msg["params"].AsObject()));
                    break;
                case "logout":
                    LeaveGame(s);
                    s.Account = null;
                    s.Send(new JsonObject { ["t"] = "logout" });
                    break;
                case "leave":
                    CloseGame(s);
                    break;
                case "ext":
                    Extension(s, (string)msg["cmd"], WireCodec.Decode(msg["params"].AsObject()));
                    break;
            }
        }

        /// <summary>
        /// A login carrying old_password is a change-password login whose password is the new one:
        /// 210 wrong old password, 212 not changed, 211 changed; it never logs in.
        /// </summary>
        private void Login(Session s, string name, string password, SFSObject data)
        {
            Account a;
            accounts.TryGetValue(name, out a);
            bool change = data.ContainsKey("old_password");
            int code = name == string.Empty || password == string.Empty ? 200
                : maintenance ? 208
                : data.GetText("game_version") != version ? 204
                : a == null ? 202
                : a.Blocked ? 206
                : change ? (data.GetText("old_password") != a.Password ? 210 : password == a.Password ? 212 : 211)
                : password != a.Password ? 201
                : a.Expired ? 209
                : sessions.Any(x => x.Account == a) ? 203
                : 0;
            if (code == 211)
            {
                a.Password = password;
                a.Expired = false;
            }
            if (code != 0)
            {
                s.Send(new JsonObject { ["t"] = "login_error", ["code"] = code });
                return;
            }
            s.Account = a;
            s.Id = ++lastUserId;
            a.DeviceType = data.GetText("device_type");
            s.Send(new JsonObject { ["t"] = "login", ["id"] = s.Id, ["name"] = a.Name });
            JoinLobby(s);
        }

        private void Extension(Session s, string cmd, SFSObject data)
        {
            switch (cmd)
            {
                case "join_room":
                    GameRoom room = rooms.Find(r => r.Name == data.GetText("room_name"));
                    if (room == null || !s.Account.Rooms.Split(',').Contains(room.Name))
                    {
                        SFSObject refused = new SFSObject();
                        refused.PutLong("error_code", 1);
                        s.Ext("join_room", refused);
                        break;
                    }
                    LeaveGame(s);
                    s.Room = room;
                    room.Players.Add(s);
                    s.Send(new JsonObject { ["t"] = "join", ["room"] = RoomJson(room.Id, room.Name, true) });
                    break;
                case "spawnMe":
                    s.Ext("init", s.Room.Init(s, DateTime.UtcNow));
                    break;
                case "bet":
                    s.Room.Bet(s, data);
                    break;
                case "close_game":
                    CloseGame(s);
                    break;
                case "change_password":
                    bool valid = data.GetText("old_password") == s.Account.Password && data.GetText("new_password") != string.Empty;
                    if (valid)
                        s.Account.Password = data.GetText("new_password");
                    s.Ext(valid ? "password_change_success" : "password_change_invalid", new SFSObject());
                    break;
            }
        }

        /// <summary>
        /// An operator's line: "transfer USER N" adds N to the balance, "maxbet USER" gives back the
        /// stakes the user has in play, "stop USER" ends the user's game and login; each tells the
        /// user's client. Returns the answer for the operator.
        /// </summary>
        public string Operate(string line)
        {
            string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int points = 0;
            bool valid = f.Length == 2 && (f[0] == "maxbet" || f[0] == "stop") || f.Length == 3 && f[0] == "transfer" && int.TryParse(f[2], out points);
            if (!valid)
                return "usage: transfer USER N | maxbet USER | stop USER";
            lock (Sync)
            {
                Session s = sessions.Find(x => x.Account != null && x.Account.Name == f[1]);
                if (s == null)
                    return f[1] + " is not logged in";
                SFSObject o = new SFSObject();
                switch (f[0])
                {
                    case "transfer":
                        s.Account.Balance += points;
                        o.PutInt("transfer_points", points);
                        s.Ext("transfer_points", o);
                        break;
                    case "maxbet":
                        if (s.Room != null)
                            s.Room.GiveBack(s.Account);
                        o.PutLong("balance", s.Account.Balance);
                        s.Ext("max_bet", o);
                        break;
                    case "stop":
                        s.Ext("stop", o);
                        LeaveGame(s);
                        s.Account = null;
                        return f[1] + " stopped";
                }
                return f[1] + " balance " + s.Account.Balance;
            }
        }

        private void CloseGame(Session s)
        {
            if (s.Room == null)
                return;
            s.Send(new JsonObject { ["t"] = "exit", ["room"] = RoomJson(s.Room.Id, s.Room.Name, true), ["user"] = s.Id });
            LeaveGame(s);
            JoinLobby(s);
        }

        private void LeaveGame(Session s)
        {
            if (s.Room != null)
                s.Room.Players.Remove(s);
            s.Room = null;
        }

        private void JoinLobby(Session s)
        {
            s.Send(new JsonObject { ["t"] = "join", ["room"] = RoomJson(0, "Lobby", false) });
            JsonObject vars = new JsonObject { ["name"] = s.Account.Name, ["balance"] = s.Account.Balance.ToString(), ["rooms"] = s.Account.Rooms };
            s.Send(new JsonObject { ["t"] = "vars", ["user"] = s.Id, ["vars"] = vars });
        }

        private static JsonObject RoomJson(int id, string name, bool isGame)
        {
            return new JsonObject { ["id"] = id, ["name"] = name, ["game"] = isGame };
        }
    }
}
