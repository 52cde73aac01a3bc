/*
 * Shows an animated progress bar while a newer application disk image is downloaded on a
 * background thread. When the download ends, the result is broadcast as the
 * VersionDmgDownloadFinished notification carrying a boolean NSNumber. On success the saved path
 * is stored in the static DownloadedDmgFilePath. In either case the window is then closed on the
 * main thread.
 */
using System;
using System.Threading;
using AppKit;
using Common.Client;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register(nameof(DownloadProgressViewController))]
	public class DownloadProgressViewController : NSViewController
	{
		readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		public DownloadProgressViewController(IntPtr handle) : base(handle)
		{
		}

		[Export("initWithCoder:")]
		public DownloadProgressViewController(NSCoder coder) : base(coder)
		{
		}

		/// <summary>
		/// Static so observers of the download-finished notification can read the path without a
		/// reference to this controller; only a successful download writes it.
		/// </summary>
		public static string DownloadedDmgFilePath = string.Empty;

		/// <summary>
		/// Set by the customization page when it opens this window: how to ask the user for a
		/// confirmation, the last error of the generation and the system the client is made for.
		/// </summary>
		public Action<bool, string> ConfirmationDialogCallback { get; set; }
		public ErrorCode LastErrorCode { get; set; }
		public string LastExceptionMessage { get; set; }
		public OperatingSystemName OperatingSystem { get; set; }

		[Outlet]
		NSProgressIndicator ProgressBar { get; set; }

		[Outlet]
		NSTextField ProgressLabel { get; set; }

		void SetLabels()
		{
			Title = Lang.Translate(Strings.Section, Strings.Downloading).Replace("MacApp", Product.Name);
			ProgressLabel.StringValue = Lang.Translate(Strings.Section, Strings.Waitdownload);
		}
		
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			SetLabels();
			// Threaded animation keeps the indicator moving while other work runs.
			ProgressBar.UsesThreadedAnimation = true;
			ProgressBar.StartAnimation(null);

			// The download runs off the main thread, so the window stays responsive while it
			// waits.
			new Thread(DownloadFile).Start();
		}

		void DownloadFile()
		{
			if (!Product.DownloadNewVersionDmgFile(out string dmgFilePath, out string error))
			{
				Log.Error(Strings.ErrorDownloadingLastDmg + error);
				// The notification is posted from the download thread, so its observers also run
				// on that thread.
				notificationCenter.PostNotificationName(NotificationsNames.VersionDmgDownloadFinished, NSNumber.FromBoolean(false));
			}
			else
			{
				DownloadedDmgFilePath = dmgFilePath;
				notificationCenter.PostNotificationName(NotificationsNames.VersionDmgDownloadFinished, NSNumber.FromBoolean(true));
			}

			// Safe to update the UI
			InvokeOnMainThread(() => View?.Window?.Close());
		}

		void ReleaseDesignerOutlets()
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
