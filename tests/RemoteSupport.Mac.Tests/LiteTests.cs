using System;
using System.IO;
using AppKit;
using Common.Client;
using Foundation;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    [Collection("AppKit in this process")]
    public class LiteTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();

        public void Dispose() => server.Dispose();

        /// <summary>
        /// The small sharer window made from its storyboard scene in this process, as AppDelegate opens it at
        /// launch, or after launch as a preview.
        /// </summary>
        NSWindow OpenLiteWindow(bool afterLaunch)
        {
            Environment.SetEnvironmentVariable("RS_API_BASEURL", server.BaseUrl);
            NSApplication.Init();
            NSApplication.SharedApplication.Delegate = new AppDelegate { isLaunchFinished = afterLaunch };
            var controller = (NSWindowController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("SmallSharerWindowController");
            controller.ShowWindow(null);
            return controller.Window;
        }

        static void PostSharerStatus(string status) =>
            NSNotificationCenter.DefaultCenter.PostNotificationName(MessageName.MsgChangedReasonForSharerStatus, status == null ? null : new NSString(status));

        [Fact]
        public void LanguageChoiceRelabelsTheTabsAndTexts()
        {
            var output = ProgramRun.Start(server, "tab Settings\nset ChangeLanguageCombobox Français\ntab Sessions\n", "--lite");

            Assert.Matches("== window \"Remote Support\" \\(LiteMainWindow\\)\n.*\\[Sessions: Sessions\\] Settings: Settings\n  LogoImageView +image +image Logo\n  SharerStatusLabel +button +\"Disconnected\"", output);
            Assert.Matches("ChangeLanguageCombobox +combo +\"English\" \\[English, Français\\]", output);
            Assert.Matches("Settings: Réglages\\]\n  LanguageLabel +label +\"Langue\"", output);
            Assert.Matches("\\[Sessions: Sessions\\] Settings: Réglages\n.*\n  SharerStatusLabel +button +\"Déconnecté\"", output);
        }

        [Fact]
        public void SharerStatusTurnsTheStatusOfTheLaunchWindowRedOrGreen()
        {
            var window = OpenLiteWindow(afterLaunch: false);

            PostSharerStatus("the licence ended");
            Assert.Matches("SharerStatusLabel +button +\"Remote Support is disallowed since the licence ended\" \\[image StatusDot tinted rgba\\(255,0,0,1\\)\\]", StandIn.Describe(window));
            PostSharerStatus(null);
            Assert.Matches("SharerStatusLabel +button +\"Disconnected\" \\[image StatusDot tinted rgba\\(0,255,0,1\\)\\]", StandIn.Describe(window));
            Assert.Equal("Remote Support", window.Title);
        }

        [Fact]
        public void SharerStatusSetsTheTitleOfAPreviewWindowAndNoStatusLeavesIt()
        {
            var window = OpenLiteWindow(afterLaunch: true);
            Assert.Equal("Connection: Remote Support", window.Title);

            PostSharerStatus("Connected");
            Assert.Equal("Connection: Connected", window.Title);
            PostSharerStatus(null);
            Assert.Equal("Connection: Connected", window.Title);
        }

        [Fact]
        public void TabSwitchingIsRefusedInAPreviewWindowOnly()
        {
            var preview = (NSTabView)OpenLiteWindow(afterLaunch: true).ContentView;
            preview.Select(preview.Items[1]);
            Assert.Same(preview.Items[0], preview.Selected);

            var launched = (NSTabView)OpenLiteWindow(afterLaunch: false).ContentView;
            launched.Select(launched.Items[1]);
            Assert.Same(launched.Items[1], launched.Selected);
        }

        [Fact]
        public void AutomaticUpdateCheckboxIsSaved()
        {
            var tabs = (NSTabView)OpenLiteWindow(afterLaunch: false).ContentView;
            tabs.Select(tabs.Items[1]);
            var checkbox = (NSButton)StandIn.Find("AutomaticUpdateCheckbox");
            var settingsFile = Path.Combine(AppContext.BaseDirectory, "settings.json");
            Assert.Equal(NSCellStateValue.On, checkbox.State);

            StandIn.Click(checkbox);
            var saved = File.ReadAllText(settingsFile);
            StandIn.Click(checkbox);

            Assert.Contains("\"AutoUpdate\": false", saved);
            Assert.Contains("\"AutoUpdate\": true", File.ReadAllText(settingsFile));
        }

        [Fact]
        public void NewerVersionShowsTheUpdateButtonWhichOpensTheUpdateScreen()
        {
            server.AdvertiseVersion("99.0.0");

            var output = ProgramRun.Start(server, "tab Settings\nwait 3\nclick UpdateButton\n", "--lite", "--update-checked");

            Assert.Matches("UpdateButton +button +\"Update\" hidden\n", output);
            Assert.Matches("VersionAvailableLabel +label +\"A new version is available: Version: 99.0.0\"\n  UpdateButton +button +\"Update\"\n", output);
            Assert.Matches("== window \"Remote Support\" \\(NSWindow\\)\n  ProgressBar +progress", output);
        }

        [Fact]
        public void LogoSentToAPreviewIsShownAndAMissingOneIsIgnored()
        {
            var window = OpenLiteWindow(afterLaunch: true);
            var folder = Directory.CreateTempSubdirectory("rs-logo").FullName;
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "Logo.png"), Path.Combine(folder, "My Logo.png"));

            NSNotificationCenter.DefaultCenter.PostNotificationName(TopbarSharerMessage.ChangeLogoImage, new NSString("file://" + folder + "/My%20Logo.png"));
            Assert.Matches("LogoImageView +image +image My Logo\n", StandIn.Describe(window));
            NSNotificationCenter.DefaultCenter.PostNotificationName(TopbarSharerMessage.ChangeLogoImage, new NSString("file://" + folder + "/Missing.png"));
            Assert.Matches("LogoImageView +image +image My Logo\n", StandIn.Describe(window));
        }
    }
}
