// Stand-in for the game server: the report API (playerGameSummary.php) over plain HTTP on loopback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    /// <summary>
    /// Answers GET .../playerGameSummary.php?username=&amp;fromDate=&amp;toDate=&amp;offset= in origin form or
    /// in the absolute form a client sends to its HTTP proxy. fromDate and toDate are days (ms from
    /// 1970 to local midnight), both included; a page holds 100 rounds from offset, newest first.
    /// </summary>
    public class ReportApi
    {
        private readonly Server server;

        public ReportApi(Server server)
        {
            this.server = server;
        }

        public void Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Answer(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Answer(TcpClient client)
        {
            // A request the API cannot read is logged and its connection closed.
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream);
                    string[] request = reader.ReadLine().Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    Uri uri = new Uri(new Uri("http://localhost"), request[1]);
                    bool found = uri.AbsolutePath.EndsWith("/playerGameSummary.php");
                    byte[] body = Encoding.UTF8.GetBytes(found ? Summary(HttpUtility.ParseQueryString(uri.Query)) : string.Empty);
                    string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    stream.Write(body);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("report request dropped: " + e.Message);
                }
            }
        }

        private string Summary(NameValueCollection query)
        {
            string user = query["username"];
            long from = long.Parse(query["fromDate"]);
            long to = long.Parse(query["toDate"]);
            List<SettledRound> rounds;
            lock (server.Sync)
                rounds = server.Settled.Where(r => r.User == user && r.Day >= from && r.Day <= to).Reverse().ToList();
            JsonArray normal = new JsonArray();
            foreach (SettledRound r in rounds.Skip(int.Parse(query["offset"])).Take(100))
            {
                JsonArray bets = new JsonArray();
                foreach (var bet in r.Bets)
                    bets.Add(new JsonObject { ["seatNo"] = bet.Seat, ["chips"] = bet.Chips, ["prize"] = bet.Prize });
                normal.Add(new JsonObject
                {
                    ["deviceType"] = r.DeviceType, ["playedChips"] = r.Played, ["winChips"] = r.Won, ["gameId"] = r.GameId,
                    ["bonusSpinVal"] = r.Bonus, ["luckyNo"] = r.Lucky, ["gameName"] = r.GameName, ["bets"] = bets
                });
            }
            JsonObject data = new JsonObject { ["normal"] = normal, ["printer"] = new JsonArray() };
            return new JsonObject { ["totalCount"] = rounds.Count, ["data"] = data }.ToJsonString();
        }
    }
}
