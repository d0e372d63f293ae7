/*
 * Wraps a single SmartFox client in a persistent singleton. It builds and connects the client,
 * turns client events into plain C# delegates that other components subscribe to, and sends login,
 * room and extension requests. ThreadSafeMode queues client events, and FixedUpdate dispatches
 * them through ProcessEvents, so every delegate runs on Unity's main thread. A failed or lost
 * connection sets canAttempt, and Update then rebuilds the client and reconnects after about three
 * seconds, within a retry limit. It also keeps a device identifier file under the user's Documents
 * folder and sends its first line with every login.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.IO;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using Console = System.Console;
using Debug = UnityEngine.Debug;

namespace Galnevio
{
    public class SFSConnect : MonoBehaviour
    {
        /// <summary>
        /// Used only when the SFS_HOST environment variable is not set.
        /// </summary>
        private const string defaultHost = "203.0.113.10";
        private static SFSConnect mInstance;
        /// <summary>
        /// Static, so the static IsInitialized and IsConnected properties can read it without an
        /// instance.
        /// </summary>
        private static SmartFox sfs;
        private string defaultZone = "BrahmastraPHP";
        private int defaultTcpPort = 9957;
        /// <summary>
        /// Compared against noOfRetryAttempts with &lt;. With 2, only the first failure since the
        /// last success schedules an automatic retry.
        /// </summary>
        private static int MAX_RETRY_ATTEMPTS = 2;

        /// <summary>
        /// Each delegate is invoked only when something has subscribed to it, and it may hold
        /// several handlers.
        /// </summary>
        public Action<string> onError;
        public Action<string, string> onLoginError;
        public Action<string> onRoomJoined;
        public Action onLoginSuccess;
        public Action onLogout;
        public Action<string, string, string> onLobbyDataRecieved;
        public Action onUDPInitSuccess;
        public Action<string> onUDPInitFailure;
        public Action<bool> onConnection;
        public Action<string> onConnectionLost;
        public Action<string> onConStatusUpdate;
        public Action<string, ISFSObject> onExtensionResponse;
        public Action<int> onPingPong;
        public Action onUserLeaveRoom;

        private ConfigData cfg;

        /// <summary>
        /// Raised by a failed connect and by a lost connection, and reset only by a successful
        /// connect. For example, a failed connect makes it 1 (&lt;2), so a retry is scheduled. If
        /// that retry also fails it becomes 2, and onConnection(false) fires instead.
        /// </summary>
        private int noOfRetryAttempts = 0;
        /// <summary>
        /// Update lowers timeLeft by frame time from 1 and counts each time it drops below zero.
        /// When the count reaches RECONNECT_WAIT_TIME (3), about three seconds have passed and a
        /// reconnect starts.
        /// </summary>
        private int reconnectCounter = 0;
        private static int RECONNECT_WAIT_TIME = 3;//seconds
        private float timeLeft = 1f;

        /// <summary>
        /// Gates the reconnect countdown in Update. It is set after a failure and cleared on
        /// success or when a retry starts.
        /// </summary>
        private bool canAttempt = false;
        /// <summary>
        /// Both values are Time.time modulo 60, so they wrap every minute. OnConnection compensates
        /// for that.
        /// </summary>
        private double conAttemptStartTime;
        private double conAttemptEndTime;
        private bool slowInternetConnectivity = false;
        /// <summary>
        /// Filled asynchronously by ProcessOutputHandler from the command that RunCmdCommand
        /// starts.
        /// </summary>
        private List<string> cmdOutput = new List<string>();

        void Awake()
        {
            // The first instance becomes the singleton and survives scene loads. Any later copy is
            // destroyed and returns early, before the configuration below, so only the first
            // instance is configured.
            if (mInstance == null)
            {
                mInstance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (mInstance != this)
            {
                Destroy(gameObject);
                return;
            }

            cfg = new ConfigData();
            cfg.Host = Environment.GetEnvironmentVariable("SFS_HOST") ?? defaultHost;
            // int.Parse throws FormatException when SFS_PORT is set to a non-integer value.
            cfg.Port = int.Parse(Environment.GetEnvironmentVariable("SFS_PORT") ?? defaultTcpPort.ToString());
            cfg.Zone = defaultZone;
            cfg.Debug = false;
            cfg.UseBlueBox = false;
            // Registers texts for custom error codes, so the client reports these messages for
            // those codes in login error events.
            SFSErrorCodes.SetErrorMessage(200, "Empty username or password..");
            SFSErrorCodes.SetErrorMessage(201, "Incorrect pasword");
            SFSErrorCodes.SetErrorMessage(202, "Invalid Username");
            SFSErrorCodes.SetErrorMessage(203, "User already logged In");
            SFSErrorCodes.SetErrorMessage(204, "Please upgrade to the latest version to continue playing Triple Chance.");
            SFSErrorCodes.SetErrorMessage(206, "Please Contact Office");
            SFSErrorCodes.SetErrorMessage(207, "Network Error");
            SFSErrorCodes.SetErrorMessage(208, "Maintanence");
            SFSErrorCodes.SetErrorMessage(209, "Password expired");
            SFSErrorCodes.SetErrorMessage(210, "Incorrect old password");
            SFSErrorCodes.SetErrorMessage(211, "Password changed");
            SFSErrorCodes.SetErrorMessage(212, "Password Update Failed");


            // Starts the command without waiting. Its second output line, once read, is what
            // getProcessorID returns.
            RunCmdCommand("wmic cpu get ProcessorID");
        }

        /// <summary>
        /// Null until the first Awake runs.
        /// </summary>
        public static SFSConnect Instance
        {
            get
            {
                return mInstance;
            }
        }

        /// <summary>
        /// Removes the listeners from any previous client before dropping it, so its events no
        /// longer reach these handlers. ThreadSafeMode keeps events queued until FixedUpdate
        /// processes them. It must run before Connect or any send, because those use sfs directly.
        /// </summary>
        public void InitSmartFox()
        {
            if (sfs != null)
            {
                sfs.RemoveAllEventListeners();
                sfs = null;
            }
            sfs = new SmartFox();
            sfs.ThreadSafeMode = true;
            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVarUpdate);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
            GenerateSystemUniqueID();
        }

        public void OnPingPong(BaseEvent evt)
        {
            if (onPingPong != null)
            {
                // Only arrives after OnLogin enables the lag monitor.
                onPingPong((int)evt.Params["lagValue"]);
            }
        }

        public void Connect()
        {
            // The start time is recorded before connecting so that OnConnection can measure how
            // long the connection took.
            conAttemptStartTime = Time.time % 60;
            sfs.Connect(cfg);
        }

        void Update()
        {
            // Counts down only while a client exists, it is neither connected nor connecting, and
            // a retry is allowed.
            if (IsInitialized && !sfs.IsConnected && !sfs.IsConnecting && canAttempt)
            {
                timeLeft -= Time.deltaTime;
                if (timeLeft < 0)
                {
                    timeLeft = 1f;
                    reconnectCounter++;
                    if (reconnectCounter == RECONNECT_WAIT_TIME)
                    {
                        reconnectCounter = 0;
                        canAttempt = false;
                        // canAttempt is cleared first, so only one reconnect starts per failure.
                        // The next failure sets it again.
                        InitSmartFox();
                        Connect();
                    }
                }
            }


        }

        /// <summary>
        /// Dispatches queued client events at the fixed timestep, so an event can wait until the
        /// next physics step.
        /// </summary>
        void FixedUpdate()
        {
            if (sfs != null)
            {
                sfs.ProcessEvents();
            }
        }

        void OnRoomJoinError(BaseEvent evt)
        {
            if (onError != null)
            {
                onError("Room join failed: " + (string)evt.Params["errorMessage"]);
            }
        }
        /// <summary>
        /// The keep-alive is cancelled and then rescheduled every 120 seconds, so repeated joins
        /// never stack timers. A game room reports its name. Any other room raises
        /// onUDPInitSuccess, and both UdpInited branches do the same thing.
        /// </summary>
        void OnRoomJoin(BaseEvent evt)
        {
            CancelInvoke("SendNeverExpireSessionRequest");
            InvokeRepeating("SendNeverExpireSessionRequest", 120, 120);
            Debug.Log("OnRoomJoin Success");
            Room room = (Room)evt.Params["room"];

            if (room.IsGame)
            {
                if (onRoomJoined != null)
                {
                    onRoomJoined(room.Name);
                }
            }
            else
            {
                if (!sfs.UdpInited)
                {
                    if (onUDPInitSuccess != null)
                    {
                        onUDPInitSuccess();
                    }
                }
                else
                {
                    if (onUDPInitSuccess != null)
                    {
                        onUDPInitSuccess();
                    }
                }
            }
        }

        private void OnLogin(BaseEvent evt)
        {
            Debug.Log("OnLogin Success");
            if (onLoginSuccess != null)
            {
                onLoginSuccess();
            }
            // Enables the lag monitor with a 10-second interval after the success callbacks have
            // run. This is what produces PING_PONG events.
            sfs.EnableLagMonitor(true, 10);
        }
        void OnLogout(BaseEvent evt)
        {
            if (onLogout != null)
            {
                onLogout();
            }
        }
        /// <summary>
        /// Scans all of the user's variables, not only the changed ones. A variable that is missing
        /// leaves an empty string, for example an empty balance, which LoginController cannot
        /// convert to an int.
        /// </summary>
        void OnUserVarUpdate(BaseEvent evt)
        {
            string name = string.Empty;
            string balance = string.Empty;
            string rooms = string.Empty;
            SFSUser user = (SFSUser)evt.Params["user"];
            var userVars = user.GetVariables();
            foreach (var uVar in userVars)
            {
                if (uVar.Name == "name")
                {
                    name = uVar.GetStringValue();
                }
                if (uVar.Name == "rooms")
                {
                    rooms = uVar.GetStringValue();
                }

                if (uVar.Name == "balance")
                {
                    balance = uVar.GetStringValue();
                }
            }

            if (onLobbyDataRecieved != null)
            {
                onLobbyDataRecieved(name, balance, rooms);
            }
        }

        void OnLoginError(BaseEvent evt)
        {
            if (onLoginError != null)
            {
                // The code is passed on as a string, and LoginController parses it back to an int.
                string errorCode = evt.Params["errorCode"].ToString();
                onLoginError((string)evt.Params["errorMessage"], errorCode);

            }
        }



        void OnConnectionLost(BaseEvent evt)
        {
            UnityEngine.Debug.Log("OnConnectionLost");
            // The counter is not reset here. After a successful connection it is 0, so the first
            // loss makes it 1 and enables an automatic retry.
            noOfRetryAttempts++;
            if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS)
            {
                canAttempt = true;
            }
            // Restarts the one-second tick, so the wait before reconnecting begins now.
            timeLeft = 1f;
            string reason = (string)evt.Params["reason"];

            if (onConnectionLost != null)
            {
                onConnectionLost("Connection was lost; reason is: " + reason);
            }
        }

        void OnConnection(BaseEvent evt)
        {
            conAttemptEndTime = Time.time % 60;

            if ((bool)evt.Params["success"])
            {
                noOfRetryAttempts = 0;
                canAttempt = false;

                // Flags a slow link when connecting took 8 seconds or more. Times are modulo 60, so
                // the difference is taken modulo 60 too (start 58, end 3 gives 5). The flag is never reset.
                if ((conAttemptEndTime - conAttemptStartTime + 60) % 60 >= 8)
                {
                    slowInternetConnectivity = true;
                }

                if (onConnection != null)
                {
                    onConnection(true);
                }
            }
            else
            {
                // After a failure, either a retry is scheduled while the count is below the limit,
                // or subscribers are told the connection failed.
                timeLeft = 1f;
                noOfRetryAttempts++;
                if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS)
                {
                    UIManager.Instance.retryConPanel.SetActive(true);
                    canAttempt = true;
                }
                else
                {
                    if (onConnection != null)
                    {
                        onConnection(false);
                    }
                }
            }
        }



        void OnExtensionResponse(BaseEvent evt)
        {
            string cmd = (string)evt.Params["cmd"];
            // Cast to SFSObject, so the cast throws if the client delivers a different ISFSObject
            // type.
            ISFSObject param = (SFSObject)evt.Params["params"];

            if (onExtensionResponse != null)
            {
                onExtensionResponse(cmd, param);
            }
        }

        void OnUserLeaveRoom(BaseEvent evt)
        {
            Room room = (Room)evt.Params["room"];
            User user = (User)evt.Params["user"];


            // Only the local user's own exit from a game room is reported. Other users leaving, or
            // non-game rooms, are ignored.
            if (room.IsGame)
            {
                if (user.IsItMe)
                {
                    if (onUserLeaveRoom != null)
                    {
                        onUserLeaveRoom();
                    }
                }
            }
        }


        public static bool IsInitialized
        {
            get
            {
                return sfs != null;
            }
        }

        public static bool IsConnected
        {
            get
            {
                return sfs != null && sfs.IsConnected;
            }
        }

        /// <summary>
        /// Every login names room "TC1" and device type "D". The "mac_address" field carries the
        /// identifier from getSystemUniqueID, not a network address.
        /// </summary>
        public void SendLoginRequest(string username, string password)
        {
            ISFSObject parameters = new SFSObject();
            parameters.PutText("room_name", "TC1");
            parameters.PutText("game_version", Application.version);
            string systemUniqueID = getSystemUniqueID(username);
            parameters.PutText("mac_address", systemUniqueID);
            parameters.PutText("device_type", "D");
            sfs.Send(new LoginRequest(username, password, sfs.CurrentZone, parameters));
        }

        internal void SendChangePassLoginRequest(string username, string curPassword, string newPassword)
        {
            ISFSObject parameters = new SFSObject();
            parameters.PutText("room_name", "TC1");
            parameters.PutText("game_version", Application.version);
            string systemUniqueID = getSystemUniqueID(username);
            parameters.PutText("mac_address", systemUniqueID);
            parameters.PutText("old_password", curPassword);
            parameters.PutText("new_password", newPassword);
            parameters.PutText("device_type", "D");
            // The new password is used as the LoginRequest password. The old and new passwords are
            // also sent in the parameters.
            sfs.Send(new LoginRequest(username, newPassword, sfs.CurrentZone, parameters));
        }

        string getProcessorID
        {
            get
            {
                string processorID = string.Empty;

                // Index 0 is skipped. The result is empty while fewer than two lines have been
                // read, including while the command is still running.
                if (cmdOutput.Count > 1)
                    processorID = cmdOutput[1];
                return processorID;
            }
        }

        /// <summary>
        /// Clears earlier output, then returns right after starting the process. Output arrives
        /// later through the handlers.
        /// </summary>
        public void RunCmdCommand(string command)
        {
            cmdOutput.Clear();
            Process p = new Process(); //create process (i.e., the process itself)
            p.StartInfo.FileName = "cmd.exe";// the windows terminal
            p.StartInfo.Arguments = "/c " + command;//option c is to carry command passed by argument

            p.StartInfo.RedirectStandardOutput = true; //stuff that would appear in terminal normally is captured and can be written to Process object
            p.StartInfo.RedirectStandardError = true; //stuff that would appear as terminal error normally is captured and can be written to Process object

            p.StartInfo.UseShellExecute = false; // required for redirecting things to the process object through the two streams
            p.StartInfo.CreateNoWindow = true; // do not display terminal window

            p.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler); //fired when output stream of process receives some data
            p.ErrorDataReceived += new DataReceivedEventHandler(ProcessErrorHandler); //similar delegate to above. This one is for the error data
            p.Start();//start the process
            p.BeginOutputReadLine(); //begin asynchronous read on the output stream
            p.BeginErrorReadLine(); //begin asynchronous read on the error stream 
        }

        private void ProcessOutputHandler(object sender, DataReceivedEventArgs e)
        {
            // Null data marks the end of the stream, and empty lines are dropped too. The handler
            // runs on a background thread.
            if (!String.IsNullOrEmpty(e.Data))
            {
                cmdOutput.Add(e.Data);
            }
        }

        private void ProcessErrorHandler(object sender, DataReceivedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.Data))
            {
                Debug.LogError("Error: " + e.Data + ":");
            }
        }

        /// <summary>
        /// Builds a whole-second count of milliseconds since 1970 in local time; a time five
        /// seconds past that base gives "5000". Only when no file exists yet does it write
        /// deviceUniqueIdentifier plus "_" plus that count into a hidden folder. An existing file
        /// is only logged, so the identifier stays the same across runs.
        /// </summary>
        private void GenerateSystemUniqueID()
        {
            DateTime t1970 = new DateTime(1970, 1, 1, 0, 0, 0);
            DateTime todayDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

            TimeSpan diff = todayDate - t1970;

            string s = diff.TotalMilliseconds.ToString("####");

            string docPath = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            string newPath = docPath + "/MyGameFiles";
            string paths = newPath + "/pji.txt";

            if (!Directory.Exists(newPath))
            {
                Directory.CreateDirectory(newPath);
                DirectoryInfo di = new DirectoryInfo(newPath);
                di.Attributes |= FileAttributes.Hidden;
            }


            if (!System.IO.File.Exists(paths))
            {
                using (StreamWriter sw = System.IO.File.CreateText(paths))
                {
                    string value = SystemInfo.deviceUniqueIdentifier + "_" + s;
                    sw.WriteLine(value);
                }
                System.IO.File.SetAttributes(paths, FileAttributes.ReadOnly);
                // SetAttributes replaces the whole attribute set, so after this call the file is
                // Hidden and no longer ReadOnly.
                System.IO.File.SetAttributes(paths, FileAttributes.Hidden);
            }

            else
            {
                string[] values = System.IO.File.ReadAllLines(paths);

                foreach (string value in values)
                {
                    Debug.Log(value);
                }

            }
        }

        /// <summary>
        /// Returns the first line of the file written by GenerateSystemUniqueID, or the plain
        /// device identifier when the file is absent. An empty file makes values[0] throw.
        /// </summary>
        private string getSystemUniqueID(string userName)
        {
            string systemUniqueID = SystemInfo.deviceUniqueIdentifier;


            //hardware ID Checks if already generated or not  
            string docPath = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string newPath = docPath + "/MyGameFiles";
            string paths = newPath + "/pji.txt";

            if (System.IO.File.Exists(paths))
            {
                string[] values = System.IO.File.ReadAllLines(paths);
                systemUniqueID = values[0];
            }

            return systemUniqueID;
        }

        /// <summary>
        /// Chooses the fastest interface whose physical address has at least 12 characters. It
        /// returns an empty string when no interface qualifies.
        /// </summary>
        private string GetMacAddress()
        {
            String macAdress = string.Empty;

            long maxSpeed = -1;

            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                Debug.Log("Found MAC Address: " + n.GetPhysicalAddress() + " Type: " + n.NetworkInterfaceType);

                string tempMac = n.GetPhysicalAddress().ToString();
                if (n.Speed > maxSpeed && !String.IsNullOrEmpty(tempMac) && tempMac.Length >= 12)
                {
                    Debug.Log("New Max Speed = " + n.Speed + ", MAC: " + tempMac);
                    maxSpeed = n.Speed;
                    macAdress = tempMac;
                }
            }

            return macAdress;
        }


        /// <summary>
        /// Waits for the command to finish, then returns the second line of its output split on
        /// '\n'. Output with no newline makes hwids[1] throw.
        /// </summary>
        private static string OnBuildComplete()
        {
            Process process = new Process();
            string query = string.Format("wmic csproduct get UUID");
            process.StartInfo.FileName = "CMD.exe";
            process.StartInfo.Arguments = "@/c " + query;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.UseShellExecute = false;
            process.Start();

            process.WaitForExit();
            string processOutput = process.StandardOutput.ReadToEnd();
            process.Close();

            if (processOutput != string.Empty)
            {
                string[] hwids = processOutput.Split('\n');
                Debug.Log(hwids[1]);
                return hwids[1];
            }
            return processOutput;
        }


        private static void OnBuildCompileComplete(object sender, EventArgs e)
        {
            Debug.Log(sender.ToString());
        }

        public void SendLogoutRequest()
        {
            // The server's LOGOUT event later reaches onLogout.
            sfs.Send(new LogoutRequest());
        }

        /// <summary>
        /// Sends the "dummy" extension command only while connected and while the last joined room
        /// is a game room.
        /// </summary>
        private void SendNeverExpireSessionRequest()
        {
            if (sfs.IsConnected)
            {
                Room room = sfs.LastJoinedRoom;
                if (room != null)
                {
                    if (room.IsGame)
                    {
                        SendExtensionRequest("dummy", new SFSObject());
                    }
                }
            }
        }

        /// <summary>
        /// Joining goes through the "join_room" extension command rather than a join request. The
        /// ROOM_JOIN event that follows drives OnRoomJoin.
        /// </summary>
        public void JoinRoom(string roomName)
        {
            Debug.Log("roomName: " + roomName);
            ISFSObject param = new SFSObject();
            param.PutText("room_name", roomName);
            param.PutText("game_version", Application.version);
            param.PutText("game_type", "D");
            Instance.SendExtensionRequest("join_room", param);
        }

        public void LeaveRoom()
        {
            Room lastJoinedRoom = sfs.LastJoinedRoom;
            sfs.Send(new LeaveRoomRequest(lastJoinedRoom));
        }

        public void SendExtensionRequest(string cmd, ISFSObject requestData)
        {
            // Sent to the last joined room, which is null before any join. UDP is not used.
            Room lastJoinedRoom = sfs.LastJoinedRoom;
            var request = new ExtensionRequest(cmd, requestData, lastJoinedRoom, false);
            sfs.Send(request);
        }

        public User MySelf()
        {
            return sfs.MySelf;
        }

        public User GetUserById(int userId)
        {
            return sfs.UserManager.GetUserById(userId);
        }

        /// <summary>
        /// Throws NullReferenceException when no room has been joined.
        /// </summary>
        public string GetLastJoinedRoomName()
        {
            return sfs.LastJoinedRoom.Name;
        }

        public bool IsSlowInternetConnectivity
        {
            get
            {
                return slowInternetConnectivity;
            }
        }

        /// <summary>
        /// Removes the listeners before disconnecting, so the resulting connection-lost event
        /// triggers no reconnect or UI teardown.
        /// </summary>
        public void OnApplicationQuit()
        {
            if (sfs.IsConnected)
            {
                sfs.RemoveAllEventListeners();
                sfs.Disconnect();
            }
        }
    }
}
