/*
 * Controls the main window. It reports frame changes as a notification carrying the window
 * rectangle, shows or hides a permissions button from two permission flags, and opens the
 * permissions page by asking the content controller to perform a segue. TryTerminate lets an open
 * sharer window veto quitting through its close handler before the application is told to
 * terminate. Once isTerminating is set, these paths return early.
 */
namespace 놆
{
	using System;
	using AppKit;
	using Foundation;
	using Serilog;

	[Register("MainWindowController")]
	public partial class MainWindowController : NSWindowController
	{
		public static readonly string Identifier;

		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
		private 뇆 permissionsButton;
		private bool isTerminating = false;

		public MainWindowController(IntPtr handle)
			: base(handle)
		{
			this.놆();
		}

		[Export("initWithCoder:")]
		public MainWindowController(NSCoder coder)
			: base(coder)
		{
			this.놆();
		}

		public MainWindowController()
			: base(a.bn.놸())
		{
			this.놆();
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		private void OnWindowFrameChanged(NSNotification notification)
		{
			if (!this.isTerminating)
			{
				// The frame is wrapped in an NSValue so it can travel as the notification object.
				this.notificationCenter.PostNotificationName(a.bn.놠(), NSValue.FromCGRect(this.Window.Frame));
			}
		}

		private bool TryTerminate()
		{
			// A terminate already in progress counts as success, so the sharer is not asked again.
			if (this.isTerminating)
			{
				return true;
			}

			bool canTerminate = true;
			var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;

			// With no delegate, no sharer controller, no CustomWindowDelegate or no close handler,
			// quitting is allowed.
			if (appDelegate != null && appDelegate.sharerWindowController != null)
			{
				var sharerWindowController = appDelegate.sharerWindowController.Window.Delegate as CustomWindowDelegate;

				if (sharerWindowController != null && sharerWindowController.ShouldClose != null)
				{
					canTerminate = sharerWindowController.ShouldClose();
				}
			}

			if (canTerminate)
			{
				NSApplication.SharedApplication.Terminate(null);
			}

			return canTerminate;
		}

		private void OnRefreshNotification(NSNotification notification)
		{
			Log.Debug(a.bn.뇬());
			this.InvokeOnMainThread(new Action(this.놙));
		}

		private void OnPermissionsChanged(NSNotification notification)
		{
			if (this.isTerminating)
			{
				return;
			}

			Log.Debug(a.bn.놡());
			this.InvokeOnMainThread(new Action(this.UpdatePermissionsButton));
		}

		[Export("DisplayPermissionsPage:")]
		public void DisplayPermissionsPage(NSButton sender)
		{
			if (this.isTerminating)
			{
				return;
			}

			Log.Debug(a.bn.뇧());
			// If the content controller is not a MainViewController, no segue is performed.
			var controller = this.ContentViewController as MainViewController;

			if (controller != null)
			{
				controller.PerformSegue(a.bn.녶(), this);
			}
		}

		new public 놎 Window => (놎)base.Window;

		private void UpdatePermissionsButton()
		{
			// Hidden only when both screen recording and accessibility are allowed; if either is
			// missing, the button shows.
			this.permissionsButton.Hidden = 놺.ScreenRecordingStatusAllowed && 놺.AcessibilityStatusAllowed;
		}
	}
}
