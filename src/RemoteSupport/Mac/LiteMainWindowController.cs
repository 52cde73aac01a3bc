/*
 * Window controller registered as LiteMainWindowController that sends computer and user details to
 * UserClient on construction and keeps the window title current. Once the application delegate
 * reports launch finished, the title is the translated Connection text, Strings.Colon and the
 * product name; otherwise it is just the product name. Later SharerStatus notifications replace
 * the part after the colon with the posted text, but only in the finished state.
 */
using System;
using AppKit;
using Common.Client;
using Common.Client.Mac.Helpers;
using Foundation;
using Serilog;
using static AppKit.NSScreen;

namespace RemoteSupport.Mac
{
	[Register(nameof(LiteMainWindowController))]
	public class LiteMainWindowController : NSWindowController
	{
		/// <summary>
		/// Computed once, when the type is first used, and shared by all instances.
		/// </summary>
		public static readonly string HashedFingerprint = new FingerprintHelperMac().Get(true);

		readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
		bool isDelegateLaunchFinished;

		public LiteMainWindowController(IntPtr handle) : base(handle)
		{
		}

		[Export("initWithCoder:")]
		public LiteMainWindowController(NSCoder coder) : base(coder)
		{
			initComputerAndUserInfo();
		}

		public LiteMainWindowController() : base(nameof(LiteMainWindowController))
		{
			initComputerAndUserInfo();
		}

		void initComputerAndUserInfo()
		{
			// The flag is assigned only in WindowDidLoad, which runs after the constructors that
			// call this, so here it is still false.
			if (isDelegateLaunchFinished)
			{
				return;
			}

			UserClient.InitializeComputerAndUserInfo(HashedFingerprint,
													 (int)MainScreen.Frame.Width,
													 (int)MainScreen.Frame.Height);
		}

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();

			var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
			if (appDelegate != null)
			{
				isDelegateLaunchFinished = appDelegate.isLaunchFinished;
			}

			Window.Title = (isDelegateLaunchFinished ? Lang.Translate(Strings.Section, Strings.Connection) + Strings.Colon + Product.Name : Product.Name);

			notificationCenter.AddObserver((NSString)NotificationsNames.SharerStatus, HandleSharerStatusNotification);
		}

		void HandleSharerStatusNotification(NSNotification notification)
		{
			if (!isDelegateLaunchFinished)
			{
				return;
			}

			// Ensure that the received NSString is not null
			if (notification.Object == null)
			{
				Log.Error("Notification received but error with UnknownFormat");
				return;
			}

			// Cast the notification's object as NSString
			string sharerStatusError = ((NSString)notification.Object).ToString();

			Window.Title = Lang.Translate(Strings.Section, Strings.Connection) + Strings.Colon + sharerStatusError;
		}
	}
}
