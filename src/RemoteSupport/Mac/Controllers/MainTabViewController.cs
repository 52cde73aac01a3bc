/*
 * Hosts the main tab view, labels its tabs from translated strings and switches tabs in response
 * to notifications. ViewDidLoad copies the app delegate's launch-finished flag, selects the first
 * tab and only then sets squashSwitch. From then on, if launch had finished at load time,
 * ShouldSelectTabViewItem refuses every tab change. LoginInfo handles "SyncUITabChanged" by
 * selecting the tab whose identifier equals the notification's string object, but only when launch
 * had not finished at load. "SyncUITranslations" relabels the tabs on the main thread.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

using Common.Client;
using RemoteSupport.Mac.Windows;
using RemoteSupport.Mac.Views;
using Serilog;

namespace RemoteSupport.Mac.Controllers
{
	/// <summary>
	/// Main tab view controller.
	/// </summary>
	[Register("MainTabViewController")]
	public class MainTabViewController : NSTabViewController
	{
		// Notification center for subscription
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		// Variable checking if launch has been finished
		private bool _launchFinished;

		// Variable blocking tab switches once the initial tab has been selected
		private bool squashSwitch;

		#region Computed Properties

		#region -= UI Elements =-
		[Outlet]
		NSTabViewItem AccountTabItem { get; set; }

		[Outlet]
		NSTabViewItem AdvancedTabItem { get; set; }

		[Outlet]
		NSTabViewItem ComputersTabItem { get; set; }

		[Outlet]
		NSTabViewItem LicenseTabItem { get; set; }

		[Outlet]
		NSTabViewItem SessionsTabItem { get; set; }

		[Outlet]
		MainTabView TabView { get; set; }
		#endregion -= UI Elements =-

		#endregion Computed Properties

		// Called when created from unmanaged code
		public MainTabViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		// Call to load from the XIB/NIB file
		public MainTabViewController() : base("MainTabView", NSBundle.MainBundle)
		{
			Initialize();
		}

		// Shared initialization code
		void Initialize()
		{
		}

		/// <summary>
		/// Override for ViewDidLoad()
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			if (NSApplication.SharedApplication.Delegate is AppDelegate del)
			{
				// Read once at load, and left false if the delegate is not an AppDelegate; later
				// changes to the delegate's flag do not reach this controller.
				_launchFinished = del.isLaunchFinished;
			}

			SetUIStrings();
			// Observers
			notificationCenter.AddObserver(new NSString("SyncUITabChanged"), LoginInfo);
			notificationCenter.AddObserver(new NSString("SyncUITranslations"), LogInWindowController_OnTranslationsChanged);
			// Selected before squashSwitch is set, so this first selection passes
			// ShouldSelectTabViewItem.
			TabView.SelectAt(0);
			squashSwitch = true;
		}
		
		public override bool ShouldSelectTabViewItem(NSTabView tabView, NSTabViewItem item)
		{
			// Both flags must be true to block, so when launch had finished at load every later
			// selection is refused; otherwise the base class decides.
			if (_launchFinished && squashSwitch)
			{                     
				return false;
			}
			else
			{
				return base.ShouldSelectTabViewItem(tabView, item);
			}
		}

		/// <summary>
		/// Event when the login info changes.
		/// </summary>
		/// <param name="notification"></param>
		void LoginInfo (NSNotification notification)
		{
			// When launch had finished at load, login notifications never change the tab.
			if (_launchFinished)
			{
				return;
			}
			Log.Debug("MainTabViewController: LoginInfo");
			if (notification.Object == null)
			{
				Log.Error("LoginInfo: sender.Object == null");
				return;
			}

			// The object is cast to NSString, matching the string objects LogInViewController
			// posts, such as "Sessions".
			var objString = ((NSString)notification.Object).ToString();
			// Linear search by identifier in which the first match wins, so "Sessions" selects the
			// item with that identifier; with no match the selection is left unchanged.
			for (var i = 0; i < TabViewItems.Length; i++)
			{
				var identifier = ((NSString)TabViewItems[i].Identifier).ToString();

				if (identifier.Equals(objString))
				{
					TabView.SelectAt(i);
					return;
				}
			}
		}

		private void LogInWindowController_OnTranslationsChanged(NSNotification notification)
		{
			Log.Debug("LogInWindowController_OnTranslationsChanged()");
			// The label updates must run on the main thread, whichever thread posted the
			// notification.
			InvokeOnMainThread(new Action(() =>
			{
				SetUIStrings();
			}));
		}


		/// <summary>
		/// Runs anytime the UI string is refreshed.
		/// </summary>
		void SetUIStrings()
		{
			SessionsTabItem.Label = Lang.Translate("LoginView", "Sessions");
			AccountTabItem.Label = Lang.Translate("LoginView", "Account");
			// Only the Advanced label comes from the "General" section; the others come from
			// "LoginView".
			AdvancedTabItem.Label = Lang.Translate("General", "Advanced");
			LicenseTabItem.Label = Lang.Translate("LoginView", "Licenses");
			ComputersTabItem.Label = Lang.Translate("LoginView", "Computers");
		}

		/// <summary>
		/// Each connected outlet is disposed and cleared, and the null checks skip any that are
		/// unset.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (AccountTabItem != null)
			{
				AccountTabItem.Dispose();
				AccountTabItem = null;
			}

			if (AdvancedTabItem != null)
			{
				AdvancedTabItem.Dispose();
				AdvancedTabItem = null;
			}

			if (ComputersTabItem != null)
			{
				ComputersTabItem.Dispose();
				ComputersTabItem = null;
			}

			if (LicenseTabItem != null)
			{
				LicenseTabItem.Dispose();
				LicenseTabItem = null;
			}

			if (SessionsTabItem != null)
			{
				SessionsTabItem.Dispose();
				SessionsTabItem = null;
			}

			if (TabView != null)
			{
				TabView.Dispose();
				TabView = null;
			}
		}
	}
}
