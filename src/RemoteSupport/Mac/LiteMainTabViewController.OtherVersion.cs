/*
 * Tab controller registered as LiteMainTabViewController for the sessions and settings tabs.
 * ViewDidLoad copies IsAttended from the application delegate, localizes the tabs, subscribes to
 * language changes and opens the first tab. Only afterwards does it set _isControlBlockedByAdmin,
 * so that initial selection is not refused. From then on, in attended mode,
 * ShouldSelectTabViewItem rejects every tab switch, since nothing in this class clears the flag.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	using RemoteSupport.Mac;
	using RemoteSupport.Mac.Resources;

	using Serilog;

	using Strings = RemoteSupport.Mac.Resources.Strings;

	[Register("LiteMainTabViewController")]
	public partial class LiteMainTabViewController : NSTabViewController
	{
		private bool _isAttended;
		private bool _isControlBlockedByAdmin;

		private readonly NSNotificationCenter _notCenter = NSNotificationCenter.DefaultCenter;

		public LiteMainTabViewController(IntPtr handle)
			: base(handle)
		{
		}

		public LiteMainTabViewController()
			: base(a.bn.놙뇆(), NSBundle.MainBundle) => this.Initialize();

		private void Initialize()
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// If the delegate is not an AppDelegate, _isAttended keeps its default false and tab
			// switching is never blocked.
			if (AppKit.NSApplication.SharedApplication.Delegate is AppDelegate ad)
			{
				_isAttended = ad.IsAttended;
			}

			this.LocalizeUi();

			_notCenter.AddObserver((NSString)LocalizationHelper.LanguageChangedNotificationName, this.OnLanguageChanged);

			this.TabView.SelectAt(0);
			this._isControlBlockedByAdmin = true;
		}

		public override bool ShouldSelectTabViewItem(NSTabView tabView, NSTabViewItem tabViewItem)
		{
			if (this._isAttended && this._isControlBlockedByAdmin)
			{
				return false;
			}

			return base.ShouldSelectTabViewItem(tabView, tabViewItem);
		}

		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(Method.Name(this, "OnLanguageChanged"));

			this.InvokeOnMainThread(this.LocalizeUi);
		}

#pragma warning restore 169

		#region instance variables

		[Outlet]
		private NSTabViewItem SessionsTabItem { get; set; }

		[Outlet]
		private NSTabViewItem SettingsTabItem { get; set; }

		#endregion

		private void ReleaseDesignerOutlets()
		{
			if (this.SessionsTabItem != null)
			{
				this.SessionsTabItem.Dispose();
				this.SessionsTabItem = null;
			}

			if (this.SettingsTabItem != null)
			{
				this.SettingsTabItem.Dispose();
				this.SettingsTabItem = null;
			}
		}
	}
}
