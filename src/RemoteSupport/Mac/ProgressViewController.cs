/*
 * Upload progress window, registered as ProgressViewController and driven by the FileUploadManager
 * that the caller assigns to fileUploadManager before the view loads. With no manager or no file
 * paths, the window closes at once; otherwise a progress handler is attached and uploading starts.
 * Each progress event sets the bar on the main thread and closes the window at 100 percent or
 * more. Cancel stops the manager and closes the window.
 */
using System;
using AppKit;
using Common.Client.Models;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register(nameof(ProgressViewController))]
	public class ProgressViewController : NSViewController
	{
		public FileUploadManager fileUploadManager;

		public ProgressViewController(IntPtr handle) : base(handle)
		{
		}

		[Export("initWithCoder:")]
		public ProgressViewController(NSCoder coder) : base(coder)
		{
		}

		public ProgressViewController() : base(nameof(ProgressViewController), NSBundle.MainBundle)
		{
		}

		public new ProgressView View
		{
			get
			{
				return (ProgressView)base.View;
			}
		}

		[Outlet]
		NSButton CancelButton { get; set; }

		[Outlet]
		NSProgressIndicator ProgressBar { get; set; }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			ProgressBar.DoubleValue = 0;

			if (fileUploadManager == null ||
				fileUploadManager.filesPathToUpload == null ||
				fileUploadManager.filesPathToUpload.Count == 0)
			{
				View?.Window?.Close();

				return;
			}

			// Attached before StartUploading, so no early progress event is missed.
			fileUploadManager.OnProgress += (object sender, FileUploadProgressEventArgs e) =>
			{
				InvokeOnMainThread(() =>
				{
					ProgressBar.DoubleValue = e.Percentage;

					if (e.Percentage >= 100)
					{
						View?.Window?.Close();
					}
				});
			};

			fileUploadManager.StartUploading();
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();

			View.Window.Title = Resources.Strings.UploadFilesWindowTitle;
		}

		[Action("CancelButtonClicked:")]
		void CancelButtonClicked(NSObject sender)
		{
			Log.Debug(nameof(CancelButtonClicked));
			fileUploadManager.Cancel();
			InvokeOnMainThread(() => View?.Window?.Close());
		}

		void ReleaseDesignerOutlets()
		{
			if (CancelButton != null)
			{
				CancelButton.Dispose();
				CancelButton = null;
			}

			if (ProgressBar != null)
			{
				ProgressBar.Dispose();
				ProgressBar = null;
			}
		}
	}
}
