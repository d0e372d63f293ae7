// Stand-in for the game server: start options and the two loopback listeners.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Options: --port (SmartFox port, 9957), --http-port (report API, 9958), --round (seconds a
    /// round lasts, 60), --accounts (accounts file, accounts.txt beside the program), --version
    /// (game version the client must send, 1.0), --maintenance (every login gets 208), --power N
    /// (every round of the rooms with power spins is one of N). Standard input, when a pipe or a
    /// file, takes the operator's lines (Server.Operate), each answered on standard output.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 9957;
            int httpPort = 9958;
            int round = 60;
            string accounts = Path.Combine(AppContext.BaseDirectory, "accounts.txt");
            string version = "1.0";
            bool maintenance = false;
            int power = 0;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--http-port": httpPort = int.Parse(args[++i]); break;
                    case "--round": round = int.Parse(args[++i]); break;
                    case "--accounts": accounts = args[++i]; break;
                    case "--version": version = args[++i]; break;
                    case "--maintenance": maintenance = true; break;
                    case "--power": power = int.Parse(args[++i]); break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            Server server = new Server(Account.Load(accounts), round, version, maintenance, power);
            server.Start(port);
            new ReportApi(server).Start(httpPort);
            Console.WriteLine("GameServer ready on 127.0.0.1:" + port + ", report API on 127.0.0.1:" + httpPort);
            // Operator lines come through a pipe or a file: a server started in the background of a
            // terminal would be stopped on reading it. Once the input ends the server runs on.
            if (Console.IsInputRedirected)
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    Console.WriteLine(server.Operate(line));
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
