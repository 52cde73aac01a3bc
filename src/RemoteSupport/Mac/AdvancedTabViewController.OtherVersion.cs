/*
 * Controls a tab view registered with the Objective-C runtime as AdvancedTabViewController. Once
 * the view loads, it opens on the first tab, applies localized tab text through LocalizeUi and
 * subscribes to the language-changed notification, whose handler re-applies that text on the main
 * thread. Six designer outlets hold the tab view and its five tab items. ReleaseDesignerOutlets
 * disposes each one that is set and nulls it, so a second call skips it.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	using Serilog;

	[Register("AdvancedTabViewController")]
	public partial class AdvancedTabViewController : NSTabViewController
	{
		public AdvancedTabViewController(IntPtr handle)
			: base(handle)
		{ }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this.TabView.SelectAt(0);

			this.LocalizeUi();

			_notCenter.AddObserver((NSString)LocalizationHelper.LanguageChangedNotificationName, this.OnLanguageChanged);
		}

		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(Method.Name(this, "OnLanguageChanged"));

			// Notification handlers run on the posting thread, so the label update is marshalled
			// to the main thread, where AppKit expects it.
			this.InvokeOnMainThread(this.LocalizeUi);
		}

#pragma warning disable 169

		#region instance variables

		[Outlet]
		private NSTabView AdvancedTabView { get; set; }

		[Outlet]
		private NSTabViewItem ComputerInformationTabItem { get; set; }

		[Outlet]
		private NSTabViewItem CustomizationTabItem { get; set; }

		[Outlet]
		private NSTabViewItem GeneralTabItem { get; set; }

		[Outlet]
		private NSTabViewItem ReportingTabItem { get; set; }

		[Outlet]
		private NSTabViewItem UnattendedTabItem { get; set; }

		#endregion

		private readonly NSNotificationCenter _notCenter = NSNotificationCenter.DefaultCenter;

		private void ReleaseDesignerOutlets()
		{
			if (this.AdvancedTabView != null)
			{
				this.AdvancedTabView.Dispose();
				this.AdvancedTabView = null;
			}

			if (this.ComputerInformationTabItem != null)
			{
				this.ComputerInformationTabItem.Dispose();
				this.ComputerInformationTabItem = null;
			}

			if (this.GeneralTabItem != null)
			{
				this.GeneralTabItem.Dispose();
				this.GeneralTabItem = null;
			}

			if (this.ReportingTabItem != null)
			{
				this.ReportingTabItem.Dispose();
				this.ReportingTabItem = null;
			}

			if (this.UnattendedTabItem != null)
			{
				this.UnattendedTabItem.Dispose();
				this.UnattendedTabItem = null;
			}

			if (this.CustomizationTabItem != null)
			{
				this.CustomizationTabItem.Dispose();
				this.CustomizationTabItem = null;
			}
		}
	}
}
