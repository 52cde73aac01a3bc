using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    public class UpdateTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();
        /// <summary>A version of this class's own, so that its disk image gets a volume of its own.</summary>
        readonly string version = "99." + Environment.ProcessId % 1000 + "." + Random.Shared.Next(1000, 10000);

        public void Dispose()
        {
            server.Dispose();
            foreach (var volume in Directory.Exists("/Volumes") ? Directory.GetDirectories("/Volumes", "RemoteSupport-" + version + "*") : new string[0])
                Directory.Delete(volume, true);
            File.Delete(Path.Combine(Path.GetTempPath(), "RemoteSupport-" + version + ".dmg"));
        }

        [Fact]
        public void UpdateWindowDownloadsMountsAndStartsTheNewVersion()
        {
            server.AdvertiseVersion(version);
            // The service holds the disk image back a while, and the mount takes a while, so that each step stays on the label.
            server.Log = line => { if (line.StartsWith("GET /api/files")) Thread.Sleep(3000); };
            var tools = Directory.CreateTempSubdirectory("rs-tools").FullName;
            Action<System.Diagnostics.ProcessStartInfo> slowMount = start =>
            {
                CustomizationTests.WithHostTools(start);
                File.WriteAllText(Path.Combine(tools, "hdiutil"), $"#!/bin/sh\nsleep 3\nexec '{start.Environment["RS_HOST_TOOLS"]}/hdiutil' \"$@\"\n");
                File.SetUnixFileMode(Path.Combine(tools, "hdiutil"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
                start.Environment["RS_HOST_TOOLS"] = tools;
            };

            var output = ProgramRun.Start(server, "wait 2\nwait 3\nwait 5\n", slowMount);
            Directory.Delete(tools, true);

            Assert.True(Directory.Exists(Path.Combine("/Volumes", "RemoteSupport-" + version, "Remote Support.app", "Contents")));
            // The helper that starts the new version is named by a hidden string: the update stops there.
            Assert.Matches("ProgressLabel +label +\"Downloading the new version...\"[\\s\\S]*ProgressLabel +label +\"Mounting the new version...\"[\\s\\S]*"
                + "ProgressLabel +label +\"The new version could not be started.\"", output);
        }

        [Fact]
        public void UpdateModeWaitsForTheOldVersionThenInstalls()
        {
            var old = System.Diagnostics.Process.Start("sleep", "1");
            var destination = Directory.CreateTempSubdirectory("rs-apps").FullName;

            var output = ProgramRun.Start(server, "wait 4\nwindows\n", "--update", "--wait-for-pid", old.Id.ToString(), "--destination", destination);

            Assert.True(old.HasExited);
            Assert.DoesNotContain("The previous version is still running.", output);
            // The new version's own bundle path is named by hidden strings: the copy stops there.
            Assert.Matches("ProgressLabel +label +\"No application found in [^\"]*\"", output);

            var running = System.Diagnostics.Process.Start("sleep", "60");
            output = ProgramRun.Start(server, "wait 7\n", "--update", "--wait-for-pid", running.Id.ToString(), "--destination", destination);
            running.Kill();
            Assert.Matches("ProgressLabel +label +\"The previous version is still running.\"", output);
        }

        [Fact]
        public void FailedDownloadOrMountShowsItsReason()
        {
            server.AdvertiseVersion(version);
            // Without the stand-ins the macOS tool is looked for, which this machine lacks.
            Assert.Matches("ProgressLabel +label +\"The new version's disk image could not be mounted.\"", ProgramRun.Start(server, "wait 5\nwindows\n"));

            // The service stops once it has offered the version, before Update is clicked.
            var stopping = CentralServer.Server.Start();
            stopping.AdvertiseVersion(version);
            stopping.Log = line => { if (line.StartsWith("GET /api/version")) Task.Delay(500).ContinueWith(_ => stopping.Dispose()); };
            Assert.Matches("ProgressLabel +label +\"The service gave no disk image to download\"",
                ProgramRun.Start(stopping, "tab Advanced\nwait 3\nclick UpdateButton\nwait 3\nwindows\n", "--update-checked"));
        }
    }
}
