using System;
using Common.Client.Mac.Helpers;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    public class StartTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();

        public void Dispose() => server.Dispose();

        static string Fingerprint => new FingerprintHelperMac().Get(true);

        [Fact]
        public void StartOpensTheMainWindowWithTheStatusOfThisComputer()
        {
            var output = ProgramRun.Start(server, "quit\n");

            Assert.Contains("== window \"Remote Support\" (MainWindow)", output);
            Assert.Matches("SubscriptionStatusLabel +label +\"Trial has not started.\"", output);
            Assert.Matches("loginButton +button +\"Log in\"", output);
            Assert.Matches("nagOSButton +button +\"  Grant permissions\"[^\\n]*\\n", output);
            Assert.DoesNotMatch("nagOSButton[^\\n]*hidden", output);
            Assert.NotNull(server.FindComputer(Fingerprint));
            Assert.EndsWith("[terminated]\n", output);
        }

        [Fact]
        public void TrialStatusCountsTheDaysLeftAndTellsWhenItEnded()
        {
            server.StartTrial(Fingerprint, DateTime.UtcNow.AddDays(-3));
            Assert.Matches("SubscriptionStatusLabel +label +\"Trial version, 11 days left", ProgramRun.Start(server, "quit\n"));

            server.StartTrial(Fingerprint, DateTime.UtcNow.AddDays(-15));
            Assert.Matches("SubscriptionStatusLabel +label +\"Your free trial ended already", ProgramRun.Start(server, "quit\n"));
        }

        [Fact]
        public void PermissionsButtonIsHiddenOnceBothPermissionsAreGranted()
        {
            var output = ProgramRun.Start(server, "quit\n", start =>
            {
                start.Environment["STANDIN_SCREEN_RECORDING"] = "1";
                start.Environment["STANDIN_ACCESSIBILITY"] = "1";
            });

            Assert.Matches("nagOSButton[^\\n]*hidden", output);
        }

        [Fact]
        public void MenuTitlesCarryTheProductName()
        {
            var output = ProgramRun.Start(server, "menu\n");

            Assert.Contains("    Quit Remote Support\n", output);
            Assert.Contains("    Remote Support Help\n", output);
            Assert.DoesNotContain("$product", output);
        }

        [Fact]
        public void NewerVersionOpensTheUpdateWindowUnlessTheCheckWasDone()
        {
            server.AdvertiseVersion("99.0.0");

            Assert.Contains("== window \"Remote Support\" (NSWindow)", ProgramRun.Start(server, "windows\n"));
            Assert.Contains("(MainWindow)", ProgramRun.Start(server, "", "--update-checked"));
        }

        [Fact]
        public void LiteFlagOpensTheSmallSharerWindow()
        {
            var output = ProgramRun.Start(server, "windows\n", "--lite");

            Assert.Contains("== window \"Remote Support\" (LiteMainWindow)", output);
            Assert.DoesNotContain("(MainWindow)", output);
        }

        [Fact]
        public void ArgumentsAreReadWithTheirValues()
        {
            var arguments = CommandLineArguments.Parse(new[] { "--update", "--wait-for-pid", "42", "--destination", "/Applications", "--oem", "--lite", "--update-checked" });

            Assert.True(arguments.IsUpdate && arguments.IsOem && arguments.ForceLiteMode && arguments.UpdateChecked);
            Assert.Equal(42, arguments.WaitForPid);
            Assert.Equal("/Applications", arguments.UpdateDestinationFolder);
            Assert.False(CommandLineArguments.Parse(new string[0]).IsUpdate);
        }
    }
}
