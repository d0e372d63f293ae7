/*
 * Drives the Main scene through a Session as a player would. The tests cover start-up without a
 * server, a version mismatch, sign-up and login errors, the lobby, remembered credentials,
 * keyboard focus, mute, password changes, the paged report, logout, expired passwords and
 * reconnection. Each test opens a Session, which starts the program against a server on a free
 * loopback port. The test then feeds command lines through Run and asserts on the "path: text"
 * lines that show commands print. The constructor and Dispose keep the remembered user and
 * PlayerPrefs from leaking from one test into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Galnevio.Tests
{
    /// <summary>
    /// The start, login, lobby and account jobs of the Main scene, typed as a player would.
    /// </summary>
    public sealed class AccountTests : IDisposable
    {
        // The remembered user is kept under the home folder: each run here gets its own.
        readonly string home = Environment.GetEnvironmentVariable("HOME");
        /// <summary>
        /// Created in the field initializer, so the folder exists before the constructor points
        /// HOME at it. The process id in the name keeps separate test processes apart. Tests in one
        /// process reuse the path, and each new instance recreates the folder after the previous
        /// Dispose deleted it.
        /// </summary>
        readonly string ownHome = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "AccountTests-" + Environment.ProcessId)).FullName;

        public AccountTests()
        {
            // HOME is redirected before any Session starts the program, so whatever is remembered
            // under the home folder lands in ownHome.
            Environment.SetEnvironmentVariable("HOME", ownHome);
            Application.productName = Player.Program.ProductName;
            // Clearing prefs keeps a user saved by an earlier test, such as player2 with Remember
            // me, from prefilling this test's login fields.
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Restores the HOME value read when the instance was built and removes the folder
        /// recursively, along with anything the program wrote there.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", home);
            Directory.Delete(ownHome, true);
        }

        [Fact]
        public void WithoutServerRetryThenNetworkErrorQuits_AnotherVersionOpensUpdateDialog()
        {
            // With server: false no game server or report API is started, but SFS_PORT and
            // HTTP_PROXY still point at the chosen ports, so every connection attempt fails.
            using (var s = new Session(server: false))
            {
                string first = s.Run("show Canvas");
                Assert.Contains("Canvas/RetryPanel/Message: Connection failed. Retrying...", first);
                Assert.DoesNotContain("NetworkErrorPanel", first);

                // The extra five seconds outlast the retry, so the retry panel is replaced by the
                // network error panel rather than shown beside it.
                string second = s.Run("wait 5", "show Canvas");
                Assert.Contains("Canvas/NetworkErrorPanel/Alert/Message: Network Error. Unable to connect to the server.", second);
                Assert.DoesNotContain("RetryPanel", second);
                s.Run("click Canvas/NetworkErrorPanel/Alert/CloseButton");
                Assert.True(Engine.QuitRequested);

                // A server that wants another game version.
                new GameServer.Server(GameServer.Account.Load(Path.Combine(AppContext.BaseDirectory, "accounts.txt")), 15, "0.9", false).Start(s.Port);
                // A server demanding version "0.9" now listens on s.Port, and Reset followed by
                // Start launches the program anew so it connects to that server.
                Engine.Reset();
                s.Start();
                Assert.Contains("Canvas/SignUp/Title: SIGN UP", s.Run("click Canvas/Login/SignUpButton", "show Canvas/SignUp"));
                s.Run("click Canvas/SignUp/CloseButton");
                // player1/secret1 is a valid account, so the only reason for refusal is that the
                // server's version differs from the client's.
                string update = s.Run("type Canvas/Login/UserName player1", "type Canvas/Login/Password secret1", "click Canvas/Login/LoginButton", "wait 1", "show Canvas");
                Assert.DoesNotContain("Canvas/SignUp", update);
                Assert.Contains("Canvas/Login/ErrorText: Please upgrade to the latest version to continue playing Triple Chance.", update);
                Assert.Contains("Canvas/UpdateDialog/Message: Version 1.0 of Galnevio is out of date.", update);
            }
        }

        // Through the client's own SFSConnect: the server's 200 and 201, then the lobby's user variables.
        [Fact]
        public void LogInShowsServerMessagesThenLobby_RememberMeKeepsUser()
        {
            using (var s = new Session())
            {
                var codes = new List<string>();
                var lobbyData = new List<string>();
                // The handlers record every login error code and every lobby data arrival, so the
                // test can check their count and order, not only the screen.
                SFSConnect.Instance.onLoginError += (msg, code) => codes.Add(code);
                SFSConnect.Instance.onLobbyDataRecieved += (name, balance, rooms) => lobbyData.Add(name + " " + balance + " " + rooms);
                Assert.True(Get<InputField>("Canvas/Login/UserName").interactable);
                Assert.DoesNotContain("RetryPanel", s.Run("show Canvas"));

                Assert.Contains("Canvas/Login/ErrorText: Empty username or password..", s.Run("type Canvas/Login/UserName player2", "click Canvas/Login/LoginButton", "wait 1", "show Canvas/Login"));
                Assert.Contains("Canvas/Login/ErrorText: Incorrect pasword", s.Run("type Canvas/Login/Password wrong", "click Canvas/Login/LoginButton", "wait 1", "show Canvas/Login"));
                Assert.Equal(new[] { "200", "201" }, codes);

                // Remember me is switched on before this successful login. lobbyData must hold a
                // single entry, so the lobby data arrives once.
                string lobby = s.Run("type Canvas/Login/Password secret2", "click Canvas/Login/RememberMe", "click Canvas/Login/LoginButton", "wait 2", "show Canvas");
                Assert.Equal(new[] { "player2 5000 TC1,DC1,RT1" }, lobbyData);
                Assert.Contains("Canvas/Header/UserName: player2", lobby);
                Assert.Contains("Canvas/Header/Balance/Chips: 5000", lobby);
                Assert.DoesNotContain("Canvas/Login/", lobby);
                // Only the three rooms named in the lobby data get buttons; the loop below checks
                // that the other six known rooms are absent.
                foreach (string room in new[] { "TC1", "DC1", "RT1" })
                    Assert.Contains("Canvas/Lobby/" + room + "/Text", lobby);
                foreach (string room in new[] { "JJ1", "SC1", "FC1", "STW1", "AB1", "ABC1" })
                    Assert.DoesNotContain("Canvas/Lobby/" + room + "/", lobby);

                // The next start of the program.
                Engine.Reset();
                // After the restart the fields and the toggle must come back from what the
                // Remember me login saved.
                s.Start();
                Assert.Equal("player2", Get<InputField>("Canvas/Login/UserName").text);
                Assert.Equal("secret2", Get<InputField>("Canvas/Login/Password").text);
                Assert.True(Get<Toggle>("Canvas/Login/RememberMe").isOn);
                Assert.Contains("Canvas/Header/UserName: player2", s.Run("click Canvas/Login/LoginButton", "wait 2", "show Canvas/Header"));

                // Remember me turned off: the password is not kept.
                Assert.Contains("Canvas/Header/UserName: player2", s.Run("click Canvas/Header/ExitButton", "wait 1", "click Canvas/Login/RememberMe", "click Canvas/Login/LoginButton", "wait 2", "show Canvas/Header"));
                // Clicking RememberMe here turns the restored toggle off. After that login the
                // saved preference string, stored under the identifier plus version key, must no
                // longer contain the password.
                Assert.DoesNotContain("secret2", PlayerPrefs.GetString(Application.identifier + Application.version));
            }
        }

        /// <summary>
        /// Tab cycles UserName, Password, LoginButton and back to UserName, and Return submits the
        /// login just as the button does.
        /// </summary>
        [Fact]
        public void TabAndEnterLogIn_LobbyMuteKeyButtonReportAndLogOut()
        {
            using (var s = new Session())
            {
                Assert.Equal("UserName", Selected());
                s.Run("key Tab");
                Assert.Equal("Password", Selected());
                s.Run("key Tab");
                Assert.Equal("LoginButton", Selected());
                s.Run("key Tab");
                Assert.Equal("UserName", Selected());
                Assert.Contains("Canvas/Header/UserName: player1", s.Run("type Canvas/Login/UserName player1", "type Canvas/Login/Password secret1", "key Return", "wait 2", "show Canvas/Header"));

                // One click must disable all three audio sources, and the second click must enable
                // all three again.
                s.Run("click Canvas/Header/MuteButton");
                Assert.False(AudioManager.Instance.effectsAudioSource.enabled || AudioManager.Instance.musicAudioSource.enabled || AudioManager.Instance.wheelSpinSound.enabled);
                s.Run("click Canvas/Header/MuteButton");
                Assert.True(AudioManager.Instance.effectsAudioSource.enabled && AudioManager.Instance.musicAudioSource.enabled && AudioManager.Instance.wheelSpinSound.enabled);

                Assert.Contains("Canvas/PasswordDialog/SubmitButton", s.Run("click Canvas/Header/KeyButton", "show Canvas/PasswordDialog"));
                // A wrong old password leaves the password unchanged and raises an alert, which
                // must be closed before the second attempt.
                ChangePassword(s, "wrong", "secret1b");
                Assert.Contains("Canvas/AlertDialog/Message: Password not changed: the old password is incorrect.", s.Run("wait 1", "show Canvas/AlertDialog"));
                s.Run("click Canvas/AlertDialog/CloseButton");
                ChangePassword(s, "secret1", "secret1b");
                string changed = s.Run("wait 1", "show Canvas");
                Assert.Contains("Canvas/AlertDialog/Message: Your password has been changed.", changed);
                Assert.DoesNotContain("Canvas/PasswordDialog", changed);
                s.Run("click Canvas/AlertDialog/CloseButton");

                // Settled is shared with the server's own threads, so writes go under its Sync
                // lock. Two rounds belong to player1 (100 played with 0 won, and 50 played with
                // 450 won); the player2 round must be filtered out.
                lock (s.Server.Sync)
                {
                    s.Server.Settled.Add(new GameServer.SettledRound { User = "player1", GameName = "Double Chance", GameId = 11, DeviceType = "D", Lucky = "42", Played = 100, Won = 0 });
                    s.Server.Settled.Add(new GameServer.SettledRound { User = "player1", GameName = "Double Chance", GameId = 12, DeviceType = "D", Lucky = "07", Played = 50, Won = 450 });
                    s.Server.Settled.Add(new GameServer.SettledRound { User = "player2", GameName = "Double Chance", GameId = 12, DeviceType = "D", Lucky = "07", Played = 70, Won = 0 });
                }
                string report = s.Run("click Canvas/Header/ReportButton", "wait 1", "show Canvas/Report");
                // The totals trace as: play 100 + 50 = 150, won 0 + 450 = 450, end points 150 −
                // 450 = −300. Row 0H holds game 12 (won 450), row 1H holds game 11 (bet 100), and
                // no 2H exists because player2's round is excluded.
                Assert.Contains("Canvas/Report/PageNumber: 1", report);
                Assert.Contains("Canvas/Report/PlayTotal: 150", report);
                Assert.Contains("Canvas/Report/WonTotal: 450", report);
                Assert.Contains("Canvas/Report/EndPointsTotal: -300", report);
                Assert.Contains("Canvas/Report/Entries/Viewport/Content/0H/WonTxt: 450", report);
                Assert.Contains("Canvas/Report/Entries/Viewport/Content/1H/BetTxt: 100", report);
                Assert.DoesNotContain("Content/2H", report);
                s.Run("click Canvas/Report/CloseButton");

                // Logging out returns to the login screen and removes both the header and the
                // lobby.
                string loggedOut = s.Run("click Canvas/Header/ExitButton", "wait 1", "show Canvas");
                Assert.Contains("Canvas/Login/LoginButton", loggedOut);
                Assert.DoesNotContain("Canvas/Header", loggedOut);
                Assert.DoesNotContain("Canvas/Lobby", loggedOut);
            }
        }

        // The report API answers 100 entries a page.
        [Fact]
        public void ReportPagesByHundred_FailedPageLeavesNoBlocker()
        {
            // With 150 rounds and 100 entries a page, page 2 holds rows numbered 100 to 149, so
            // 149H is present and 99H is not.
            using (var s = new Session())
            {
                s.LogIn();
                lock (s.Server.Sync)
                    for (int i = 0; i < 150; i++)
                        s.Server.Settled.Add(new GameServer.SettledRound { User = "player1", GameName = "Double Chance", GameId = 100 + i, DeviceType = "D", Lucky = "42", Played = 10, Won = 0 });
                s.Run("click Canvas/Header/ReportButton", "wait 1");
                string second = s.Run("click Canvas/Report/NextButton", "wait 1", "show Canvas/Report");
                Assert.Contains("Canvas/Report/PageNumber: 2", second);
                Assert.Contains("Content/149H/", second);
                Assert.DoesNotContain("Content/99H/", second);

                // No listener is expected on port 1, so this points the next report request at a
                // dead proxy. The next Session constructor sets HTTP_PROXY again, so the change
                // does not reach later tests.
                Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:1");
                s.Run("click Canvas/Report/PrevButton", "wait 1");
                // Even though the previous-page request fails, the report's Blocker overlay must
                // end up inactive.
                Assert.False(GameObject.Find("/Canvas/Report").transform.Find("Blocker").gameObject.activeSelf);
            }
        }

        [Fact]
        public void ExpiredPasswordOpensDialog_ChangeLoginAnswers210Then211()
        {
            using (var s = new Session())
            {
                // expired1 has an expired password, so login opens the password dialog instead of
                // the lobby.
                string expired = s.Run("type Canvas/Login/UserName expired1", "type Canvas/Login/Password oldpass1", "click Canvas/Login/LoginButton", "wait 1", "show Canvas");
                Assert.Contains("Canvas/Login/ErrorText: Password expired", expired);
                Assert.Contains("Canvas/PasswordDialog/SubmitButton", expired);

                ChangePassword(s, "wrong", "newpass1");
                string wrongOld = s.Run("wait 0.5", "show Canvas");
                Assert.Contains("Canvas/Login/ErrorText: Incorrect old password", wrongOld);
                Assert.Contains("Canvas/PopUpMsg/Message: The old password is incorrect.", wrongOld);
                Assert.Contains("Canvas/PasswordDialog/SubmitButton", wrongOld);

                // After the first pop-up has hidden itself.
                s.Run("wait 2");
                // The two-second wait lets the first pop-up hide itself, so the Message checked
                // below belongs to the second pop-up.
                ChangePassword(s, "oldpass1", "newpass1");
                string changed = s.Run("wait 0.5", "show Canvas");
                Assert.Contains("Canvas/Login/ErrorText: Password changed", changed);
                Assert.Contains("Canvas/PopUpMsg/Message: Your password has been changed. Please log in with the new password.", changed);
                Assert.DoesNotContain("Canvas/PasswordDialog", changed);

                // The user name stays typed, so only the new password is entered before the login
                // that must now reach the lobby.
                Assert.Contains("Canvas/Header/UserName: expired1", s.Run("wait 2", "type Canvas/Login/Password newpass1", "click Canvas/Login/LoginButton", "wait 2", "show Canvas/Header"));
            }
        }

        [Fact]
        public void ConnectionLostShowsRetryThenReconnects()
        {
            using (var s = new Session())
            {
                Assert.Contains("Canvas/Header/UserName: player1", s.LogIn());
                // Stopping the server mid-session must drop the player back to the login screen
                // with the retry panel showing.
                s.Server.Stop();
                string lost = s.Run("wait 1", "show Canvas");
                Assert.Contains("Canvas/RetryPanel/Message: Connection failed. Retrying...", lost);
                Assert.Contains("Canvas/Login/LoginButton", lost);
                Assert.DoesNotContain("Canvas/Header", lost);

                // The server is back before the retry.
                s.StartServer();
                // StartServer binds a new server to the same port, so the retry inside these four
                // seconds succeeds and neither error panel remains.
                string back = s.Run("wait 4", "show Canvas");
                Assert.DoesNotContain("RetryPanel", back);
                Assert.DoesNotContain("NetworkErrorPanel", back);
                Assert.True(Get<InputField>("Canvas/Login/UserName").interactable);
                Assert.Contains("Canvas/Header/Balance/Chips: 10000", s.LogIn());
            }
        }

        /// <summary>
        /// Types both fields and submits without waiting; callers add their own wait before
        /// checking the result.
        /// </summary>
        static void ChangePassword(Session s, string oldPassword, string newPassword)
        {
            s.Run( "type Canvas/PasswordDialog/OldPassword " + oldPassword, "type Canvas/PasswordDialog/NewPassword " + newPassword, "click Canvas/PasswordDialog/SubmitButton");
        }

        /// <summary>
        /// The leading slash makes GameObject.Find look the path up from the scene root.
        /// </summary>
        static T Get<T>(string path) where T : Component
        {
            return GameObject.Find("/" + path).GetComponent<T>();
        }

        /// <summary>
        /// Returns only the object's name, so the tab-order checks compare names rather than full
        /// paths.
        /// </summary>
        static string Selected()
        {
            return EventSystem.current.currentSelectedGameObject.name;
        }
    }
}
