/*
 * Drives an update screen. Loading the view waits on the previous version, works out the bundle
 * and target paths, starts the progress animation and runs the update on a separate thread so the
 * interface stays responsive. Progress text is logged and shown on the main thread, and quitting
 * also goes through the main thread. Static helpers start an external process, poll for a process
 * to exit, and unmount the disk image and remove the support folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AppKit;
using 놆.a;
using RemoteSupport.Mac.Controllers;
using Serilog;

namespace 놆
{
	[Foundation.Register("UpdateProgressViewController")]
	public partial class UpdateProgressViewController : NSViewController
	{
		public static string AppBundleName = bn.놑놕();

		/// <summary>
		/// Assigned only in ViewDidLoad, so both stay null until a view of this controller has
		/// loaded; being static, they are shared by all instances.
		/// </summary>
		private static string appBundlePath;
		private static string targetAppPath;
		public static string UpdateSource;
        public static int ProcessId;
        public static UpdateStep CurrentStep = UpdateStep.DownloadMountAndStartNewApp;

        public UpdateProgressViewController (IntPtr handle) : base (handle)
		{
			this.Initialize();
		}

		[Foundation.Export ("initWithCoder:")]
		public UpdateProgressViewController (Foundation.NSCoder coder) : base (coder)
		{
			this.Initialize();
		}

		private void Initialize()
		{
			Title = bn.뇋뇪();
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			PreviousVersion.WaitForExit(5);
            // Built from the current working directory, so the result depends on where the process
            // was started.
            appBundlePath = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, bn.놑뇥(), bn.놑뇥()));
            targetAppPath = Path.Combine(bn.놑뇭(), AppBundleName);
            ProgressBar.UsesThreadedAnimation = true;
			ProgressBar.StartAnimation(null);
            // PerformUpdate runs off the main thread, so UI changes from it must go through
            // BeginInvokeOnMainThread, as ReportProgress and QuitOnMainThread do.
            var updateThread = new Thread(RunUpdate);
            updateThread.Start();
        }

		[Foundation.Outlet]
		private NSProgressIndicator ProgressBar { get; set; }

		[Foundation.Outlet]
		private NSTextField ProgressLabel { get; set; }

		void ReportProgress(string message)
		{
			Log.Information(message);
			// The label change is queued to the main thread, so it can appear after the log entry
			// is written.
			BeginInvokeOnMainThread(() => ProgressLabel.StringValue = message);
		}

		private static readonly string[] knownNames = { bn.놑뇕(), bn.놑놯() };

		private static void DeleteSupportFolder()
		{
			// Personal is the home folder on macOS, and TrimEnd removes any trailing slash from
			// the combined path. The delete is recursive, and its exceptions are not caught here.
			string supportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), bn.뇋뇄(), AppBundleName).TrimEnd('/');
			if (Directory.Exists(supportFolder))
			{
				Directory.Delete(supportFolder, true);
			}
		}

		public static void CleanUp()
		{
			// The unmount output is discarded.
			NewVersionDiskImage.Unmount(out string output);
			DeleteSupportFolder();
		}

		private static bool StartHelper(string firstArgument, string secondArgument, out string error)
		{
			error = string.Empty;
			try
			{
				Log.Information(string.Format(bn.뇋뇅(), firstArgument, secondArgument));
				// The program is started without waiting. Disposing the Process at the end of the
				// block releases the handle but leaves the program running. Any exception is
				// logged and turned into false, and error stays empty on both paths.
				using var process = new Process();
				process.StartInfo.FileName = bn.녳뇦();
				process.StartInfo.Arguments = string.Format(bn.뇋놃(), firstArgument, secondArgument);
				process.StartInfo.UseShellExecute = false;
				process.Start();
			}
			catch (Exception ex)
			{
				Log.Error(ex, bn.뇋뇟());
				return false;
			}

			return true;
		}

		private static bool WaitForProcessExit(int processId)
		{
			int maxAttempts = 10;
			int attempts = 0;
            while (attempts < maxAttempts)
            {
                try
                {
                    // GetProcessById throws once no process has that id, which ends the loop; any
                    // other exception ends it as well.
                    Process.GetProcessById(processId);
                    attempts++;
                    Thread.Sleep(500);
                }
                catch (Exception)
                {
                    break;
                }
            }
            // Checks about every 500 ms, up to 10 times, which is about five seconds. If the
            // process is gone at the third check, attempts is 2 and the result is true; if it
            // still runs at the tenth, attempts reaches 10 and the result is false.
            return attempts < maxAttempts;
        }

        private void RunUpdate()
        {
			PerformUpdate();
        }

        private void QuitOnMainThread()
		{
			BeginInvokeOnMainThread(Quit);
		}

		private void Quit()
		{
			// AppKit expects Terminate on the main thread, and QuitOnMainThread queues it there.
			NSApplication.SharedApplication.Terminate(this);
		}

		private void ReleaseDesignerOutlets()
		{
			if (ProgressBar != null)
			{
				ProgressBar.Dispose();
				ProgressBar = null;
			}

			if (ProgressLabel != null)
			{
				ProgressLabel.Dispose();
				ProgressLabel = null;
			}
		}
	}
}
