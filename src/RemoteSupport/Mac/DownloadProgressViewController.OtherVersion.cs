namespace remotesupport.mac
{
	using System;
	using System.Threading;

	using AppKit;

	using Common;
	using Common.Client;

	using Foundation;

	[Register("DownloadProgressViewController")]
	public partial class DownloadProgressViewController : NSViewController
	{
		public DownloadProgressViewController(IntPtr handle)
			: base(handle) => this.Initialize();

		/// <summary>
		/// Called when created directly from a XIB file
		/// </summary>
		/// <param name="coder">The coder.</param>
		[Export("initWithCoder:")]
		public DownloadProgressViewController(NSCoder coder)
			: base(coder) => this.Initialize();

		private void Initialize()
		{
		}

		/// <summary>
		/// Starts an indeterminate animated bar and runs the download on a separate thread so the
		/// UI stays responsive.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this.InitializeUi();

			// Threaded animation keeps the bar moving while the main thread is busy.
			this.ProgressBar.UsesThreadedAnimation = true;

			this.ProgressBar.StartAnimation(null);

			new Thread(this.DownloadPlugin).Start();
		}

#pragma warning restore 169

		#region instance variables

		[Outlet]
		private NSProgressIndicator ProgressBar { get; set; }

		[Outlet]
		private NSTextField ProgressLabel { get; set; }

		#endregion

		public OperatingSystemName TargetOs;

		public string TargetPluginVersion;

		private readonly NSNotificationCenter _notCenter = NSNotificationCenter.DefaultCenter;

		#region events

		public Action<bool, string> WindowClosedMethod;

		#endregion

		#region private methods

		/// <summary>
		/// Runs on a background thread; the window is closed on the main thread once BeginDownload
		/// returns, whatever its result.
		/// </summary>
		private void DownloadPlugin()
		{
			this.BeginDownload();

			this.InvokeOnMainThread(() => this.View?.Window?.Close());
		}

		private void InitializeUi()
		{
			this.ProgressBar.DoubleValue = 0;
			// Indeterminate mode ignores the 0..100 range until it is switched off.
			this.ProgressBar.Indeterminate = true;
			this.ProgressBar.MinValue = 0;
			this.ProgressBar.MaxValue = 100;
		}

		private void ReleaseDesignerOutlets()
		{
			if (this.ProgressBar != null)
			{
				this.ProgressBar.Dispose();
				this.ProgressBar = null;
			}

			if (this.ProgressLabel != null)
			{
				this.ProgressLabel.Dispose();
				this.ProgressLabel = null;
			}
		}

		#endregion
	}
}
