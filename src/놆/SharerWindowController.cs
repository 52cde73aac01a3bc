/*
 * Controls the sharer window. On load it places the window against the main screen's right edge,
 * centered vertically, and installs a CustomWindowDelegate so callers can later attach a close
 * handler. A refresh notification, observed from construction on, reruns on the main thread the
 * same update step that loading runs.
 */
namespace 놆
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;
	using Serilog;

	[Register("SharerWindowController")]
	public partial class SharerWindowController : NSWindowController
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		public SharerWindowController(IntPtr handle)
			: base(handle)
		{
			Log.Debug(a.bn.놋());
			this.Initialize();
		}

		[Export("initWithCoder:")]
		public SharerWindowController(NSCoder coder)
			: base(coder)
		{
			Log.Debug(a.bn.뇤());
			this.Initialize();
		}

		public SharerWindowController()
			: base(a.bn.녽())
		{
			Log.Debug(a.bn.놖());
			this.Initialize();
		}

		private void Initialize()
		{
			this.notificationCenter.AddObserver((NSString)a.bn.놼(), new Action<NSNotification>(this.OnRefreshNotification));
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		private void OnRefreshNotification(NSNotification notification)
		{
			Log.Debug(a.bn.뇬());
			this.InvokeOnMainThread(new Action(this.Refresh));
		}

		new public 뇃 Window => (뇃)base.Window;

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();

			Log.Debug(a.bn.놵());
			this.녳();

			var mainScreen = NSScreen.MainScreen;
			// x aligns the window's right edge with the screen's: a 1440-wide screen and a
			// 400-wide window give 1040. For the top-left y, visible y 0, visible height 900 and
			// window height 300 give 600, which leaves 300 above and 300 below.
			var origin = new CGPoint(mainScreen.Frame.Width - this.Window.Frame.Width,
									 mainScreen.VisibleFrame.Y + ((mainScreen.VisibleFrame.Height + this.Window.Frame.Height) / 2));
			this.Window.SetFrameTopLeftPoint(origin);
			// SetShouldCloseHandler works only while the delegate is a CustomWindowDelegate;
			// assigning another delegate drops any handler already set.
			this.Window.Delegate = new CustomWindowDelegate();
		}

		public void SetShouldCloseHandler(CustomWindowDelegate.ShouldCloseHandler value)
		{
			// Before the window exists, the handler is discarded and a log entry is written.
			if (this.Window == null)
			{
				Log.Debug(a.bn.놞());
				return;
			}

			var customWindowDelegate = this.Window.Delegate as CustomWindowDelegate;

			if (customWindowDelegate != null)
			{
				customWindowDelegate.ShouldClose = value;
			}
		}

		private void Refresh()
		{
			this.녳();
		}
	}
}
