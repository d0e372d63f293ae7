// Stand-in for the game server: a player's account.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class Account
    {
        public string Name;
        public string Password;
        public int Balance;
        public string Rooms;
        public bool Expired;
        public bool Blocked;
        public string DeviceType;

        /// <summary>
        /// One account a line: name password balance rooms [expired|blocked], rooms comma-separated.
        /// </summary>
        public static Dictionary<string, Account> Load(string path)
        {
            Dictionary<string, Account> accounts = new Dictionary<string, Account>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 4)
                    continue;
                string flag = f.Length > 4 ? f[4] : string.Empty;
                accounts[f[0]] = new Account { Name = f[0], Password = f[1], Balance = int.Parse(f[2]), Rooms = f[3], Expired = flag == "expired", Blocked = flag == "blocked" };
            }
            return accounts;
        }
    }
}
