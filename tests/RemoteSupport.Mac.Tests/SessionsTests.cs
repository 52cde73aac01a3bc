using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using AppKit;
using Common.Client.Mac.Helpers;
using Newtonsoft.Json.Linq;
using Common.Client;
using RemoteSupport.Mac.Models;
using Xunit;

// The Apple stand-in has one main thread and one list of windows a process: tests that open windows
// in this process (here and in the other classes) must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemoteSupport.Mac.Tests
{
    public class SessionsTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();
        readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

        public SessionsTests() => server.Log = requests.Enqueue;

        public void Dispose() => server.Dispose();

        static string Fingerprint => new FingerprintHelperMac().Get(true);

        static string Formatted(string id) => $"{id[..3]} {id[3..6]} {id[6..]}";

        /// <summary>Another computer registers with the service, as the one a supporter connects to; its remote-support ID.</summary>
        string OtherComputer()
        {
            using var client = new HttpClient();
            var body = new StringContent("{\"fingerprint\":\"supported-computer\"}", Encoding.UTF8, "application/json");
            var reply = client.PostAsync(server.BaseUrl + "/api/computers", body).Result;
            return (string)JObject.Parse(reply.Content.ReadAsStringAsync().Result)["remoteSupportId"];
        }

        [Fact]
        public void SessionsTabShowsThisComputersIdAndAPasswordOfTheConfiguredLength()
        {
            var output = ProgramRun.Start(server, "quit\n");

            Assert.Matches($"MyIdTextField +label +\"{Formatted(server.FindComputer(Fingerprint).RemoteSupportId)}\"", output);
            Assert.Matches("MyPasswordTextField +field +\"[A-Z0-9]{6}\"\n", output);
        }

        [Fact]
        public void RegenerateGivesANewPassword()
        {
            var passwords = Regex.Matches(ProgramRun.Start(server, "click RegeneratePasswordButton\n"), "MyPasswordTextField +field +\"([A-Z0-9]{6})\"")
                .Select(m => m.Groups[1].Value).Distinct().ToList();

            Assert.Equal(2, passwords.Count);
        }

        [Fact]
        public void CopyAccessDetailsPutsTheIdAndPasswordOnThePasteboard()
        {
            var output = ProgramRun.Start(server, "click CopyAccessDetailsButton\n");

            var password = Regex.Match(output, "MyPasswordTextField +field +\"([A-Z0-9]{6})\"").Groups[1].Value;
            Assert.Contains($"[pasteboard] My ID: {Formatted(server.FindComputer(Fingerprint).RemoteSupportId)} | My password: {password}\n", output);
            Assert.Matches("CopyAccessDetailsButton +button +\"Copy access details\" \\[image Copied_access_button_icon", output);
        }

        [Fact]
        public void SharerWindowOpensWithTheIdInItsTitleAtTheRightEdgeOfTheScreen()
        {
            NSApplication.Init();
            SharerCredentials.MyRemoteSupportId = "123456789";
            var window = ((SharerWindowController)NSStoryboard.FromName("StartSharer", null).InstantiateInitialController()).Window;

            Assert.True(window.IsVisible);
            Assert.Equal("Remote Support 123 456 789", window.Title);
            Assert.Equal(NSScreen.MainScreen.Frame.Width, window.Frame.X + window.Frame.Width);
        }

        [Fact]
        public void RemoteIdKeepsItsDigitsFormattedAndAtMostElevenCharacters()
        {
            var output = ProgramRun.Start(server, "set RemoteIdCombobox 12a3456789012\nwindows\n");

            Assert.Matches("RemoteIdCombobox +combo +\"123 456 789\" \\[\\]", output);
        }

        [Fact]
        public void ConnectStaysDisabledWithoutARunningTrial()
        {
            Assert.Matches("ConnectButton +button +\"Connect\" disabled", ProgramRun.Start(server, "quit\n"));

            server.StartTrial(Fingerprint, DateTime.UtcNow.AddDays(-15));
            Assert.Matches("ConnectButton +button +\"Connect\" disabled", ProgramRun.Start(server, "quit\n"));
        }

        [Fact]
        public void SigningInWithASubscriptionAllowsConnectOnlyUntilItExpires()
        {
            const string logIn = "click loginButton\nset EmailTextField ann@example.com\nset PasswordTextField secret1\nclick LogInButton\nwait 2\nwindows\n";
            server.AddUser("ann@example.com", "secret1");
            server.StartTrial(Fingerprint, DateTime.UtcNow);

            server.GiveSubscription("ann@example.com", "KEY-1", 1, DateTime.UtcNow.AddDays(-1));
            Assert.Matches("ConnectButton +button +\"Connect\" disabled\n(?![\\s\\S]*ConnectButton)", ProgramRun.Start(server, logIn));

            server.StartTrial(Fingerprint, DateTime.MinValue);
            server.GiveSubscription("ann@example.com", "KEY-1", 1, DateTime.UtcNow.AddDays(30));
            Assert.Matches("ConnectButton +button +\"Connect\"\n(?![\\s\\S]*ConnectButton)", ProgramRun.Start(server, logIn));
        }

        [Fact]
        public void ConnectOpensARegisteredViewerWindowOnTheRelayOfTheIdAndRemembersTheId()
        {
            server.StartTrial(Fingerprint, DateTime.UtcNow.AddDays(-1));
            var id = OtherComputer();
            var config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("rs-config").FullName);
            Environment.SetEnvironmentVariable("RS_API_BASEURL", server.BaseUrl);
            NSApplication.Init();
            var app = new AppDelegate();
            NSApplication.SharedApplication.Delegate = app;
            try
            {
                ((NSWindowController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("SharerWindowController")).ShowWindow(null);
                foreach (var command in new[] { $"set RemoteIdCombobox {id}", "set PasswordTextField secret", "click ConnectButton" })
                    StandIn.Execute(command);

                Assert.Contains($"GET /api/computers/{id}/relay -> 200", requests);
                var (guid, viewer) = app.viewerWindowControllersDictionary.Single();
                Assert.Equal(guid, viewer.Window.ControllerGuid);
                Assert.Equal(("127.0.0.1", 5443, id, "secret"), (viewer.Window.Info.RelayHostname, viewer.Window.Info.Port, viewer.Window.Info.RoomId, viewer.Window.Info.Password));
                Assert.Same(viewer.Window, NSApplication.SharedApplication.KeyWindow);
                Assert.Matches("PictureBoxView +image[\\s\\S]*ChatContent +text[^\n]*hidden\n[\\s\\S]*RemoteComputerInformationTextView[^\n]*hidden\n[\\s\\S]*SendCommandButton +button[\\s\\S]*ChatButton +button", StandIn.Describe(viewer.Window));
                StandIn.Execute("click ChatButton");
                Assert.Matches("ChatContent +text +\"\"\n", StandIn.Describe(viewer.Window));
                Assert.Equal(new[] { Formatted(id) }, LastConnections.GetLastConnections());
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            }
        }

        [Fact]
        public void InvalidIdOrEmptyPasswordGivesItsAlertAndNoLookUp()
        {
            server.StartTrial(Fingerprint, DateTime.UtcNow);
            var output = ProgramRun.Start(server, "set RemoteIdCombobox abc\nset PasswordTextField secret\nclick ConnectButton\n1\n"
                + "set RemoteIdCombobox 123456789\nset PasswordTextField\nclick ConnectButton\n1\n");

            Assert.Matches("\\[alert\\] Error\n  Invalid remote ID\\.\n(.*\n)*\\[alert\\] Error\n  Incorrect password\\.\n", output);
            Assert.DoesNotContain(requests, r => r.Contains("/relay"));
        }

        [Fact]
        public void UnknownIdShowsTheServicesErrorAndNoViewerWindow()
        {
            server.StartTrial(Fingerprint, DateTime.UtcNow);
            var output = ProgramRun.Start(server, "set RemoteIdCombobox 999999999\nset PasswordTextField secret\nclick ConnectButton\n1\nwindows\n");

            Assert.Contains("[alert] Error\n  No computer has the remote-support ID 999999999.\n", output);
            Assert.DoesNotContain("[error]", output);
            Assert.DoesNotContain("(ViewerWindow)", output);
        }
    }
}
