/*
 * Acts as the application delegate. It watches a reload notification to refresh a shared value,
 * forwards each opened URL with the launch-finished flag, and broadcasts activation changes as a
 * boolean notification. The observer token is kept so WillTerminate can remove the same
 * registration. Sharer and viewer window controllers are held here and exposed through properties,
 * so other controllers can reach them through the shared application delegate, such as the main
 * window's terminate check.
 */
namespace 놆
{
	using System;
	using System.Collections.Generic;
	using AppKit;
	using Foundation;
	using Serilog;

	[Register("AppDelegate")]
	public partial class AppDelegate : NSApplicationDelegate
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
		private SharerWindowController sharerController = null;
		private Dictionary<Guid, 놲> viewerWindowControllers = new Dictionary<Guid, 놲>();
		public bool IsLaunchFinished = false;
		public bool StateFlag = false;
		private NSMenu topMainMenu;
		private NSObject reloadObserver;

		public AppDelegate()
		{
			// The returned token is the only handle for removing this observer, so it must be kept
			// until WillTerminate.
			this.reloadObserver = this.notificationCenter.AddObserver((NSString)a.bn.뇊(), new Action<NSNotification>(this.OnReloadNotification));
		}

		private void OnReloadNotification(NSNotification notification)
		{
			녵.abj = 녵.놆();
		}

		public override void OpenUrls(NSApplication application, NSUrl[] urls)
		{
			bool finished = false;
			// Reads the flag from the registered application delegate rather than from this
			// instance; if that delegate is not an AppDelegate, finished stays false.
			var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;

			if (appDelegate != null)
			{
				finished = appDelegate.IsLaunchFinished;
			}

			Log.Debug(a.bn.뇕() + finished.ToString());

			foreach (var url in urls)
			{
				this.놆(url, finished);
			}
		}

		private static void StartHelperProcess()
		{
			// The using declaration disposes the Process object when the method returns, after
			// Start; disposing it does not stop the launched process.
			using var process = new System.Diagnostics.Process();

			process.StartInfo.FileName = a.bn.뇠();
			process.StartInfo.Arguments = string.Format(a.bn.놩(), System.Diagnostics.Process.GetCurrentProcess().Id);
			// With shell execution off, FileName is started directly as an executable and the
			// current process id is passed in its arguments.
			process.StartInfo.UseShellExecute = false;
			process.Start();
		}

		public override void WillTerminate(NSNotification notification)
		{
			this.notificationCenter.RemoveObserver(this.reloadObserver);
		}

		public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
		{
			// Returning true makes the app quit once its last window closes.
			return true;
		}

		public override void DidBecomeActive(NSNotification notification)
		{
			Log.Debug(a.bn.놛());
			// Posts true here and false on resign under the same name, so observers can track
			// whether the app is active.
			this.notificationCenter.PostNotificationName(a.bn.뇈(), NSNumber.FromBoolean(true));
		}

		public override void DidResignActive(NSNotification notification)
		{
			Log.Debug(a.bn.녾());
			this.notificationCenter.PostNotificationName(a.bn.뇈(), NSNumber.FromBoolean(false));
		}

		public SharerWindowController sharerWindowController { get => this.sharerController; set => this.sharerController = value; }
		[Outlet] private NSMenu TopMainMenu { get => this.topMainMenu; set => this.topMainMenu = value; }
		public Dictionary<Guid, 놲> viewerWindowControllersDictionary { get => this.viewerWindowControllers; set => this.viewerWindowControllers = value; }

		private void ReleaseDesignerOutlets()
		{
			if (this.TopMainMenu != null)
			{
				this.TopMainMenu.Dispose();
				this.TopMainMenu = null;
			}
		}
	}
}
