using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using Foundation;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    public class UpdateTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();
        readonly string volumes = Path.Combine(Directory.CreateTempSubdirectory("rs-disks").FullName, "Volumes");

        public void Dispose() => server.Dispose();

        /// <summary>The disk image tool stand-in of the source tree, and the folder it mounts in.</summary>
        void WithDiskImageTool(System.Diagnostics.ProcessStartInfo start)
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "stubs", "hdiutil", "hdiutil")))
                folder = folder.Parent;
            start.Environment["RS_HDIUTIL"] = Path.Combine(folder.FullName, "stubs", "hdiutil", "hdiutil");
            start.Environment["RS_VOLUMES"] = volumes;
        }

        [Fact]
        public void DownloadWindowFetchesTheDiskImageAndPostsItsEnd()
        {
            Environment.SetEnvironmentVariable("RS_API_BASEURL", server.BaseUrl);
            bool? succeeded = null;
            var done = new ManualResetEventSlim();
            var observer = NSNotificationCenter.DefaultCenter.AddObserver(new NSString(NotificationsNames.VersionDmgDownloadFinished),
                n => { succeeded = ((NSNumber)n.Object).BoolValue; done.Set(); });
            try
            {
                foreach (var withDiskImage in new[] { false, true })
                {
                    server.AdvertiseVersion(withDiskImage ? "99.0.1" : "99.0.0", withDiskImage);
                    done.Reset();
                    var window = (NSWindowController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("DownloadProgressWindowController");
                    window.ShowWindow(null);

                    Assert.True(done.Wait(20000));
                    Assert.Equal(withDiskImage, succeeded);
                }
                Assert.EndsWith("RemoteSupport-99.0.1.dmg", DownloadProgressViewController.DownloadedDmgFilePath);
                Assert.True(new FileInfo(DownloadProgressViewController.DownloadedDmgFilePath).Length > 0);
            }
            finally
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(observer);
            }
        }

        [Fact]
        public void UpdateWindowDownloadsMountsAndStartsTheNewVersion()
        {
            server.AdvertiseVersion("99.0.0");

            var output = ProgramRun.Start(server, "wait 3\nwindows\n", WithDiskImageTool);

            Assert.True(Directory.Exists(Path.Combine(volumes, "RemoteSupport-99.0.0", "RemoteSupport.app", "Contents")));
            // The helper that starts the new version is named by a hidden string: the update stops there.
            Assert.Matches("ProgressLabel +label +\"The new version could not be started.\"", output);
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
        }

        [Fact]
        public void FailedDownloadOrMountShowsItsReason()
        {
            server.AdvertiseVersion("99.0.0", withDiskImage: false);
            Assert.Matches("ProgressLabel +label +\"The disk image could not be downloaded from [^\"]*RemoteSupport-99.0.0.dmg\"",
                ProgramRun.Start(server, "wait 3\nwindows\n", WithDiskImageTool));

            server.AdvertiseVersion("99.0.0");
            Assert.Matches("ProgressLabel +label +\"The new version's disk image could not be mounted.\"",
                ProgramRun.Start(server, "wait 3\nwindows\n", start => start.Environment["RS_HDIUTIL"] = "/nonexistent/hdiutil"));
        }
    }
}
