using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Common.Client.Mac.Helpers;
using Foundation;
using ObjCRuntime;
using RemoteSupport.Mac.Helpers;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    public class SettingsTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();

        public void Dispose() => server.Dispose();

        static string Fingerprint => new FingerprintHelperMac().Get(true);

        [Fact]
        public void ChoosingALanguageTranslatesTheOpenScreens()
        {
            var output = ProgramRun.Start(server, "tab Advanced\nset ChangeLanguageComboBox Français\n", "--update-checked");

            Assert.Matches("ChangeLanguageComboBox +combo +\"English\" \\[English, Français\\]", output);
            var after = output.Substring(output.LastIndexOf("== window", StringComparison.Ordinal));
            Assert.Matches("LanguageLabel +label +\"Langue\"", after);
            Assert.Matches("loginButton +button +\"Se connecter\"", after);
            Assert.Contains("[General: Général] Customization: Personnalisation Unattended: Sans surveillance", after);
        }

        [Fact]
        public void UnattendedReportingAndComputerInformationFollowALanguageChange()
        {
            var output = ProgramRun.Start(server, "tab Advanced\ntab Unattended\ntab Reporting\ntab ComputerInformation\ntab General\n"
                + "set ChangeLanguageComboBox Français\ntab Unattended\ntab Reporting\ntab ComputerInformation\n", "--update-checked");

            Assert.Matches("FeatureNotAvailableYetLabel +label +\"This feature is not available yet.\"", output);
            Assert.Matches("PasswordTextField +secure +\"\" hidden", output);
            var after = output.Substring(output.IndexOf("Français\" [", StringComparison.Ordinal));
            Assert.Equal(3, Regex.Matches(after, "FeatureNotAvailableYetLabel +label +\"Cette fonction n'est pas encore disponible.\"").Count);
        }

        [Fact]
        public void AutoUpdateChoiceIsSavedAndReadAtTheNextStart()
        {
            server.AdvertiseVersion("99.0.0");
            var copy = Directory.CreateTempSubdirectory("rs-program").FullName;
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(copy, Path.GetRelativePath(AppContext.BaseDirectory, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Action<System.Diagnostics.ProcessStartInfo> fromCopy = start => start.ArgumentList[0] = Path.Combine(copy, "RemoteSupport.Mac.dll");

            ProgramRun.Start(server, "tab Advanced\nclick AutomaticUpdateCheckbox\n", fromCopy, "--update-checked");
            var output = ProgramRun.Start(server, "tab Advanced\n", fromCopy);

            Assert.Contains("(MainWindow)", output);
            Assert.DoesNotContain("ProgressBar", output);
            Assert.Matches("AutomaticUpdateCheckbox +button +\"Install new updates automatically\"\\n", output);
        }

        [Fact]
        public void NewerVersionShowsTheUpdateButtonWhichOpensTheUpdateWindow()
        {
            Assert.Matches("UpdateButton +button +\"Update\" hidden", ProgramRun.Start(server, "tab Advanced\nwait 2\nwindows\n", "--update-checked"));

            server.AdvertiseVersion("99.0.0");
            var output = ProgramRun.Start(server, "tab Advanced\nwait 2\nclick UpdateButton\n", "--update-checked");

            Assert.Matches("VersionAvailableLabel +label +\"Version available: new version 99.0.0\"", output);
            Assert.Matches("UpdateButton +button +\"Update now\"\\n", output);
            Assert.Matches("== window \"Remote Support\" \\(NSWindow\\)\\n  ProgressBar +progress +running", output);
        }

        [Fact]
        public void LicencePageShowsTheTrialState()
        {
            Assert.Matches("SubscriptionStatusButton +button +\"\tTry it out!\n", ProgramRun.Start(server, "tab Licenses\n", "--update-checked"));

            server.StartTrial(Fingerprint, DateTime.UtcNow.AddDays(-3));
            Assert.Matches("SubscriptionStatusButton +button +\"\tTrial version, 11 days left\t\" \\[image SubscriptionWarning\\]", ProgramRun.Start(server, "tab Licenses\n", "--update-checked"));

            server.StartTrial(Fingerprint, DateTime.UtcNow.AddDays(-15));
            var output = ProgramRun.Start(server, "tab Licenses\n", "--update-checked");
            Assert.Matches("SubscriptionStatusButton +button +\"\tYour trial has expired.\n", output);
            Assert.Matches("SubscriptionExpiringDateButton +button +\"none\"[^\\n]* hidden", output);
        }

        const string LogIn = "click loginButton\nset EmailTextField ann@example.com\nset PasswordTextField secret1\nclick LogInButton\nwait 2\ntab Licenses\n";

        [Fact]
        public void LicencePageShowsTheSubscriptionOfTheSignedInUser()
        {
            server.AddUser("ann@example.com", "secret1");
            server.GiveSubscription("ann@example.com", "ABCDE-12345-ABCDE-12345-ABCDE", 5, DateTime.UtcNow.AddDays(90));
            var output = ProgramRun.Start(server, LogIn, "--update-checked");

            Assert.Matches("SubscriptionStatusButton +button +\"\tSubscription for 5 users\t\" \\[image SubscriptionActive\\]", output);
            Assert.Matches("SubscriptionExpiringDateButton +button +\"Your subscription expires on [^\"]+\" \\[image SubscriptionActive\\]", output);
            Assert.Matches("SubscriptionKeyTextField +field +\"ABCDE-12345-ABCDE-12345-ABCDE\" disabled", output);

            server.GiveSubscription("ann@example.com", "ABCDE-12345-ABCDE-12345-ABCDE", 5, DateTime.UtcNow.AddDays(-1));
            output = ProgramRun.Start(server, LogIn, "--update-checked");
            Assert.Matches("SubscriptionStatusButton +button +\"\tYour subscription for 5 users has expired.\nClick Buy now to renew it.\t\"", output);
            Assert.DoesNotMatch("LicenseViewController.BuyNowButton[^\n]*hidden", output);
        }

        [Fact]
        public void WellFormedLicenceKeyIsSentAndTheRefusalShown()
        {
            server.AddUser("ann@example.com", "secret1");
            var requests = new List<string>();
            server.Log = line => { lock (requests) requests.Add(line); };

            var output = ProgramRun.Start(server, LogIn + "set SubscriptionKeyTextField abcde-12345-abcde-12345-abcde\nclick ActivateSubscriptionKeyButton\nwait 2\n", "--update-checked");

            Assert.Contains("[alert] Remote Support\n  This subscription key is not valid:\nabcde-12345-abcde-12345-abcde\n", output);
            lock (requests)
                Assert.Contains("PUT /api/users/me -> 403", requests);
        }

        [Fact]
        public void LicenceKeyIsCheckedBeforeItIsSent()
        {
            var requests = new List<string>();
            server.Log = line => { lock (requests) requests.Add(line); };

            var output = ProgramRun.Start(server, "tab Licenses\nset SubscriptionKeyTextField abc\nclick ActivateSubscriptionKeyButton\n1\n"
                + "set SubscriptionKeyTextField abcde-12345-abcde-12345-abcde\nclick ActivateSubscriptionKeyButton\n1\n", "--update-checked");

            Assert.Contains("[alert] Remote Support\n  This subscription key is not valid:\n", output);
            Assert.Contains("[alert] Remote Support\n  Please log in to activate a subscription key.\n", output);
            lock (requests)
                Assert.DoesNotContain(requests, line => line.StartsWith("PUT"));
        }

        [Fact]
        public void BuyNowOpensTheBuyPage()
        {
            var output = ProgramRun.Start(server, "tab Licenses\nclick LicenseViewController.BuyNowButton\n", "--update-checked");

            Assert.Contains($"[open url] {server.BaseUrl}/portal/buy\n", output);
        }

        [Fact]
        public void PermissionsPageShowsEachStateAndAsksTheHost()
        {
            var output = ProgramRun.Start(server, "click nagOSButton\nclick OpenScreenRecordingButton\nclick OpenScreenRecordingButton\nclick OpenAccessibilityButton\n",
                start => start.Environment["STANDIN_ACCESSIBILITY"] = "1", "--update-checked");

            Assert.Contains("== window \"Review system access\"", output);
            Assert.Matches("ScreenRecordingStatusButton +button +\"Not allowed\" \\[image NSStatusUnavailable\\]", output);
            Assert.Matches("AccessibilityStatusButton +button +\"Allowed\" \\[image NSStatusAvailable\\]", output);
            Assert.Contains("[permission asked] screen recording\n", output);
            Assert.Contains("[open url] x-apple.systempreferences:com.apple.preference.security?Privacy_ScreenCapture\n", output);
            Assert.Contains("[permission asked] accessibility\n", output);
        }

        [Fact]
        public void MissingFullDiskAccessProbeFileCountsAsNotAllowed()
        {
            Assert.False(File.Exists(Strings.SupportFilePath));

            Assert.False(PermissionHelper.FullDiskAccessStatusAllowed);
        }

        [Fact]
        public void PermissionChangePostsTheNotificationTheMainWindowWaitsFor()
        {
            var posted = new List<string>();
            var observer = NSNotificationCenter.DefaultCenter.AddObserver(new NSString("UpdatePermissions"), n => { lock (posted) posted.Add(n.Object?.ToString()); });
            try
            {
                bool before = PermissionHelper.ScreenRecordingStatusAllowed;
                NativePermissions.ScreenRecording = !before;
                for (int i = 0; i < 80 && PermissionHelper.ScreenRecordingStatusAllowed == before; i++)
                    Thread.Sleep(100);

                Assert.Equal(!before, PermissionHelper.ScreenRecordingStatusAllowed);
                lock (posted)
                    Assert.Contains("PresenterScreenRecordingOption", posted);
            }
            finally
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(observer);
            }
        }
    }
}
