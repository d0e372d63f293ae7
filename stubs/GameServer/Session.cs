// Stand-in for the game server: one client connection.
using System.IO;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    public class Session
    {
        public readonly TcpClient Client;
        public int Id;
        public Account Account;
        public GameRoom Room;

        private readonly StreamWriter writer;

        public Session(TcpClient client)
        {
            Client = client;
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        }

        public void Send(JsonObject msg)
        {
            // A write to a client that has gone is dropped; its reader ends the session.
            lock (writer)
            {
                try
                {
                    writer.WriteLine(msg.ToJsonString());
                }
                catch (IOException)
                {
                }
            }
        }

        public void Ext(string cmd, ISFSObject data)
        {
            Send(new JsonObject { ["t"] = "ext", ["cmd"] = cmd, ["params"] = WireCodec.Encode(data) });
        }
    }
}
