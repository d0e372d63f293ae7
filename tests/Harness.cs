using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galnevio.Tests
{
    /// <summary>
    /// One run of the program as the Player starts it, against a fresh server stand-in on loopback:
    /// the typed commands go through Player.Commands and what they print is returned. Its rounds are
    /// no power spins unless power says so.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public GameServer.Server Server;
        public readonly int Port;
        readonly int round;
        readonly bool maintenance;
        readonly int power;

        public Session(int round = 15, bool maintenance = false, bool server = true, int power = 1)
        {
            Port = FreePort();
            int httpPort = FreePort();
            this.round = round;
            this.maintenance = maintenance;
            this.power = power;
            if (server)
            {
                StartServer();
                new GameServer.ReportApi(Server).Start(httpPort);
            }
            Environment.SetEnvironmentVariable("SFS_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("SFS_PORT", Port.ToString());
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + httpPort);
            Start();
        }

        // Starts a server stand-in on the session's port: a new one once the last has stopped, as when it comes back after a lost connection.
        public void StartServer()
        {
            Server = new GameServer.Server(GameServer.Account.Load(Path.Combine(AppContext.BaseDirectory, "accounts.txt")), round, Player.Program.Version, maintenance, power);
            Server.Start(Port);
        }

        // Starts the program again in the same process, as a player starting it anew.
        public void Start()
        {
            Player.Program.Start();
            Engine.Run(1f);
        }

        // Applies each line as the Player does and returns what they printed.
        public string Run(params string[] lines)
        {
            StringWriter output = new StringWriter();
            foreach (string line in lines)
                Player.Commands.Run(line, output);
            return output.ToString();
        }

        // Logs the user in from the login screen and waits for the lobby.
        public string LogIn(string user = "player1", string password = "secret1")
        {
            return Run("wait 1", "type Canvas/Login/UserName " + user, "type Canvas/Login/Password " + password, "click Canvas/Login/LoginButton", "wait 3", "show");
        }

        public void Dispose()
        {
            Engine.Reset();
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
