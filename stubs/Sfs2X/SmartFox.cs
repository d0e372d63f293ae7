// Stand-in (small working replacement) for the SmartFox client API: the client and its connection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Delegates;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// A background thread reads the server's lines and queues them; ProcessEvents applies them and
    /// calls the listeners on the caller's thread.
    /// </summary>
    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly ConcurrentQueue<Func<BaseEvent>> queue = new ConcurrentQueue<Func<BaseEvent>>();
        private readonly object writeLock = new object();
        private TcpClient socket;
        private StreamWriter writer;
        private Timer lagMonitor;
        private DateTime pingTime;
        private bool closing;

        /// <summary>
        /// Has no effect: events always wait for ProcessEvents, which the API does only when this
        /// is true.
        /// </summary>
        public bool ThreadSafeMode { get; set; }

        public bool IsConnected { get; private set; }

        public bool IsConnecting { get; private set; }

        /// <summary>
        /// Stays false, since this client has no UDP.
        /// </summary>
        public bool UdpInited { get; private set; }

        public string CurrentZone { get; private set; }

        public User MySelf { get; private set; }

        public Room LastJoinedRoom { get; private set; }

        public UserManager UserManager { get; } = new UserManager();

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            listeners.TryGetValue(eventType, out current);
            listeners[eventType] = current + listener;
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        public void Connect(ConfigData cfg)
        {
            CurrentZone = cfg.Zone;
            IsConnecting = true;
            socket = new TcpClient();
            new Thread(() => Read(cfg.Host, cfg.Port)) { IsBackground = true }.Start();
        }

        public void Disconnect()
        {
            closing = true;
            IsConnected = false;
            EnableLagMonitor(false, 0);
            socket.Close();
        }

        public void Send(BaseRequest request)
        {
            // Writes at once, connected or not, so before a connection is made this throws, where
            // the API's Send only logs a warning.
            Write(request.Message());
        }

        public void EnableLagMonitor(bool enabled, int interval)
        {
            if (lagMonitor != null)
                lagMonitor.Dispose();
            lagMonitor = enabled ? new Timer(_ => Ping(), null, interval * 1000, interval * 1000) : null;
        }

        public void ProcessEvents()
        {
            Func<BaseEvent> next;
            while (queue.TryDequeue(out next))
            {
                BaseEvent evt = next();
                EventListenerDelegate listener;
                if (listeners.TryGetValue(evt.Type, out listener))
                    listener(evt);
            }
        }

        private void Read(string host, int port)
        {
            StreamReader reader;
            try
            {
                socket.Connect(host, port);
                writer = new StreamWriter(socket.GetStream()) { AutoFlush = true };
                reader = new StreamReader(socket.GetStream());
            }
            catch (SocketException)
            {
                IsConnecting = false;
                Enqueue(SFSEvent.CONNECTION, "success", false);
                return;
            }
            IsConnected = true;
            IsConnecting = false;
            Enqueue(SFSEvent.CONNECTION, "success", true);
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonObject msg = JsonNode.Parse(line).AsObject();
                    // A pong's lag is this one round trip, where the API reports an average over
                    // its recent pings.
                    if ((string)msg["t"] == "pong")
                        Enqueue(SFSEvent.PING_PONG, "lagValue", (int)(DateTime.UtcNow - pingTime).TotalMilliseconds);
                    else
                        queue.Enqueue(() => Receive(msg));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            IsConnected = false;
            Enqueue(SFSEvent.CONNECTION_LOST, "reason", closing ? "manual" : "unknown");
        }

        private BaseEvent Receive(JsonObject msg)
        {
            switch ((string)msg["t"])
            {
                case "login":
                    SFSUser me = new SFSUser((int)msg["id"], (string)msg["name"], true);
                    MySelf = me;
                    UserManager.AddUser(me);
                    // The data parameter is always empty here, where the API passes what the
                    // server's login handler sent back.
                    return Event(SFSEvent.LOGIN, "user", me, "data", new SFSObject());
                case "login_error":
                    short code = (short)msg["code"];
                    return Event(SFSEvent.LOGIN_ERROR, "errorCode", code, "errorMessage", SFSErrorCodes.GetErrorMessage(code));
                case "logout":
                    MySelf = null;
                    LastJoinedRoom = null;
                    UserManager.Clear();
                    return Event(SFSEvent.LOGOUT);
                case "join":
                    LastJoinedRoom = ReadRoom(msg["room"]);
                    return Event(SFSEvent.ROOM_JOIN, "room", LastJoinedRoom);
                case "exit":
                    return Event(SFSEvent.USER_EXIT_ROOM, "room", ReadRoom(msg["room"]), "user", UserManager.GetUserById((int)msg["user"]));
                case "vars":
                    SFSUser user = (SFSUser)UserManager.GetUserById((int)msg["user"]);
                    List<string> changed = new List<string>();
                    foreach (var pair in msg["vars"].AsObject())
                    {
                        user.SetVariable(new SFSUserVariable(pair.Key, (string)pair.Value));
                        changed.Add(pair.Key);
                    }
                    return Event(SFSEvent.USER_VARIABLES_UPDATE, "user", user, "changedVars", changed);
                default:
                    return Event(SFSEvent.EXTENSION_RESPONSE, "cmd", (string)msg["cmd"], "params", WireCodec.Decode(msg["params"].AsObject()));
            }
        }

        private static Room ReadRoom(JsonNode room)
        {
            return new Room((int)room["id"], (string)room["name"], (bool)room["game"]);
        }

        private static BaseEvent Event(string type, params object[] pairs)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                args[(string)pairs[i]] = pairs[i + 1];
            return new SFSEvent(type, args);
        }

        private void Enqueue(string type, string key, object value)
        {
            queue.Enqueue(() => Event(type, key, value));
        }

        private void Ping()
        {
            pingTime = DateTime.UtcNow;
            try
            {
                Write(new JsonObject { ["t"] = "ping" });
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Write(JsonObject msg)
        {
            lock (writeLock)
                writer.WriteLine(msg.ToJsonString());
        }
    }
}
