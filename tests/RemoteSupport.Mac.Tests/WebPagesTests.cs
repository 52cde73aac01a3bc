using System;
using System.IO;
using System.Linq;
using AppKit;
using Common.Client;
using Common.Client.Settings;
using Foundation;
using RemoteSupport.Mac.Controllers;
using RemoteSupport.Mac.Controllers.Main;
using RemoteSupport.Mac.Controllers.Misc;
using WebKit;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    /// <summary>The settings file and the service address are the process's own, so these tests run alone.</summary>
    [CollectionDefinition("WebPages", DisableParallelization = true)]
    public class WebPagesCollection { }

    /// <summary>
    /// The Computers tab, the administration console and the two-factor step, made as the program makes them (the
    /// storyboard scene, the nib constructors), talking to the service stand-in in this process.
    /// </summary>
    [Collection("WebPages")]
    public class WebPagesTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();
        readonly StringWriter output = new StringWriter();
        readonly TextWriter previousOutput = StandIn.Output;
        readonly bool previousReadConsole = StandIn.ReadConsole;
        readonly Guid guid = Guid.NewGuid();

        public WebPagesTests()
        {
            Environment.SetEnvironmentVariable("RS_API_BASEURL", server.BaseUrl);
            NSApplication.Init();
            StandIn.Output = output;
            StandIn.ReadConsole = false;
            StandIn.EndInput();
            server.AddInstallation(guid, "installation-key");
            GlobalSettings.SignatureKey = "installation-key";
            GlobalSettings.SignatureGuid = guid;
        }

        public void Dispose()
        {
            GlobalSettings.SignatureKey = string.Empty;
            GlobalSettings.SignatureGuid = Guid.Empty;
            Environment.SetEnvironmentVariable("RS_API_BASEURL", null);
            StandIn.Output = previousOutput;
            StandIn.ReadConsole = previousReadConsole;
            server.Dispose();
        }

        static NSWindow Show(NSViewController controller)
        {
            var window = new NSWindow { ContentViewController = controller };
            window.MakeKeyAndOrderFront(null);
            return window;
        }

        /// <summary>Lets the main loop run the work queued on it.</summary>
        static void RunMainLoop() => StandIn.Execute("wait 0.1");

        static WKWebView WebView(NSViewController controller) => controller.View.Subviews.OfType<WKWebView>().Single();

        static NSDictionary Message(params (string Key, NSObject Value)[] entries) =>
            NSDictionary.FromObjectsAndKeys(entries.Select(e => e.Value).ToArray(), entries.Select(e => (NSObject)new NSString(e.Key)).ToArray());

        static NSObject Observe(string name, Action<NSNotification> handler) => NSNotificationCenter.DefaultCenter.AddObserver(new NSString(name), handler);

        static NSViewController ComputersTab() => (NSViewController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("ComputersViewController");

        [Fact]
        public void ComputersTabLoadsTheSignedDevicesPageWithTheConnectButtons()
        {
            UserClient.InitializeComputerAndUserInfo("computer-1", 1920, 1080);
            Assert.True(UserClient.WaitForCurrentComputerInfo());
            var tab = ComputersTab();
            Show(tab);

            var page = WebView(tab);
            Assert.Equal("Devices (1)", page.Title);
            Assert.Contains($"data-connectionkey=\"{UserClient.currentComputerInfo.RemoteSupportId}\"", page.PageText);
        }

        [Fact]
        public void ComputersTabWithoutKeyOrGuidAlertsAndShowsTheErrorPage()
        {
            foreach (var (clear, missing) in new (Action, string)[] { (() => GlobalSettings.SignatureKey = string.Empty, "Key"), (() => GlobalSettings.SignatureGuid = Guid.Empty, "Guid") })
            {
                GlobalSettings.SignatureKey = "installation-key";
                GlobalSettings.SignatureGuid = guid;
                clear();
                var tab = ComputersTab();
                Show(tab);

                Assert.Contains("Application not installed properly: Missing Master Signature " + missing, output.ToString());
                Assert.Equal(Constants.ErrorPageUrl, WebView(tab).Url.AbsoluteString);
            }
        }

        [Fact]
        public void ConnectMessageFromTheDevicesPageIsPostedToTheProgram()
        {
            var tab = ComputersTab();
            Show(tab);
            NSDictionary posted = null;
            var observer = Observe(Constants.ConnectToComputerNotification, n => posted = (NSDictionary)n.Object);

            var message = Message(("connectionKey", new NSString("123456789")), ("customizationId", new NSString("")));
            WebView(tab).Configuration.UserContentController.PostMessage("RemoteSupportMacOSApplication", message);
            NSNotificationCenter.DefaultCenter.RemoveObserver(observer);

            Assert.Same(message, posted);
        }

        [Fact]
        public void AdministrationWithoutAccessShowsTheTrialPageOrWhereToManageTheAccount()
        {
            var trial = new AdministrationViewController { IsUserInTrial = true };
            var window = Show(trial);
            RunMainLoop();
            Assert.Contains("Trial version", window.Title);
            Assert.Contains("The administration console is part of a subscription.", output.ToString());
            Assert.Equal(server.BaseUrl + "/portal/admin?lang=en", WebView(trial).Url.AbsoluteString);

            var other = new AdministrationViewController();
            Show(other);
            Assert.Contains(server.BaseUrl + "/portal/manage", output.ToString());
            Assert.Null(WebView(other).Url);
        }

        [Fact]
        public void SettingsMessageFromTheConsoleIsPosted()
        {
            var console = new AdministrationViewController();
            Show(console);
            NSDictionary posted = null;
            var observer = Observe(WebPortalKeys.SettingsChangedNotification, n => posted = (NSDictionary)n.Object);

            var message = Message(("key", new NSString("AutoUpdate")), ("value", new NSString("false")));
            WebView(console).Configuration.UserContentController.PostMessage("RemoteSupportMacOSApplication", message);
            NSNotificationCenter.DefaultCenter.RemoveObserver(observer);

            Assert.Same(message, posted);
        }

        [Fact]
        public void AdministrationForAUserWithAccessLoadsTheSignedConsoleAndLogoutEndsIt()
        {
            server.AddUser("ann@example.com", "secret");
            server.GiveSubscription("ann@example.com", "KEY-1", 5, DateTime.UtcNow.AddDays(30));
            Assert.True(UserClient.UserLoginAsync("ann@example.com", "secret").Result);
            UserClient.RefreshUserInfoAsync().Wait();
            try
            {
                var console = new AdministrationViewController();
                Show(console);
                Assert.Equal("Administration console", WebView(console).Title);

                console.Logout();
                Assert.Equal("Logged out", WebView(console).Title);
            }
            finally
            {
                UserClient.LogoutAsync().Wait();
                UserClient.RefreshUserInfoAsync().Wait();
            }
        }

        [Fact]
        public void TwoFactorStepLoadsTheSignedOptionPage()
        {
            var twoFactor = new TwoFAViewController();
            Show(twoFactor);

            Assert.Equal("Two-factor authentication", WebView(twoFactor).Title);
        }

        [Fact]
        public void TwoFactorStepPostsUserNameAndPasswordForValidation()
        {
            server.AddUser("ann@example.com", "pass word&1");

            var twoFactor = new TwoFAViewController { Username = "ann@example.com", Password = "pass word&1" };
            Show(twoFactor);
            Assert.Equal("Enter your code", WebView(twoFactor).Title);
        }

        [Fact]
        public void CodeMessageIsHandedOnOnceAndClosesTheWindow()
        {
            var twoFactor = new TwoFAViewController();
            int calls = 0;
            string code = null;
            twoFactor.OnTwoFaCodeEntered = (c, password) => { calls++; code = c; };
            var window = Show(twoFactor);

            var message = Message(("code", new NSString("424242")), ("passwort", new NSString("")));
            var contentController = WebView(twoFactor).Configuration.UserContentController;
            contentController.PostMessage(WebPortalResources.Str.TwoFaCodeEntered, message);
            contentController.PostMessage(WebPortalResources.Str.TwoFaCodeEntered, message);
            RunMainLoop();

            Assert.Equal((1, "424242"), (calls, code));
            Assert.False(window.IsVisible);
        }

        [Fact]
        public void HeightMessageResizesTheWindowWithinTheScreen()
        {
            var twoFactor = new TwoFAViewController();
            var window = Show(twoFactor);
            var contentController = WebView(twoFactor).Configuration.UserContentController;

            contentController.PostMessage(WebPortalResources.Str.TwoFaHeightRequest, Message(("height", NSNumber.FromInt32(300)), ("scrollHeight", NSNumber.FromInt32(400))));
            RunMainLoop();
            Assert.Equal(470, (double)window.Frame.Height);

            contentController.PostMessage(WebPortalResources.Str.TwoFaHeightRequest, Message(("height", NSNumber.FromInt32(300)), ("scrollHeight", NSNumber.FromInt32(5000))));
            RunMainLoop();
            Assert.Equal((double)NSScreen.MainScreen.VisibleFrame.Height, (double)window.Frame.Height);
        }
    }
}
