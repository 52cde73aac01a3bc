/*
 * Controls the advanced settings tab view, registered with the Objective-C runtime as
 * AdvancedTabViewController. After the view loads, it opens on the first tab, writes translated
 * labels into its five tab items and subscribes to the language-changed notification. A later
 * language switch then rewrites the same labels on the main thread. ReleaseDesignerOutlets
 * disposes and clears each designer outlet that is set.
 */
using System;
using AppKit;
using Common.Client;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register(nameof(AdvancedTabViewController))]
	public class AdvancedTabViewController : NSTabViewController
	{
		readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		public AdvancedTabViewController(IntPtr handle) : base(handle)
		{
		}

		[Outlet]
		NSTabView AdvancedTabView { get; set; }

		[Outlet]
		NSTabViewItem ComputerInformationTabItem { get; set; }

		[Outlet]
		NSTabViewItem CustomizationTabItem { get; set; }

		[Outlet]
		NSTabViewItem GeneralTabItem { get; set; }

		[Outlet]
		NSTabViewItem ReportingTabItem { get; set; }

		[Outlet]
		NSTabViewItem UnattendedTabItem { get; set; }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			TabView.SelectAt(0);
			SetButtonsLabels();
			// Labels are set once before subscribing, so the view shows translated text even if no
			// language change is ever posted.
			notificationCenter.AddObserver((NSString)Strings.nsnotification_LanguageChanged, HandleLangChange);
		}

		void HandleLangChange(NSNotification notification)
		{
			Log.Debug(nameof(HandleLangChange));
			InvokeOnMainThread(SetButtonsLabels);
		}

		/// <summary>
		/// Each label comes from Lang.Translate, with Strings.Section as the first argument and the
		/// tab's own key as the second.
		/// </summary>
		void SetButtonsLabels()
		{
			GeneralTabItem.Label = Lang.Translate(Strings.Section, Strings.General);
			UnattendedTabItem.Label = Lang.Translate(Strings.Section, Strings.Unattended);
			ReportingTabItem.Label = Lang.Translate(Strings.Section, Strings.ReportingTab);
			ComputerInformationTabItem.Label = Lang.Translate(Strings.Section, Strings.ComputerInformation);
			CustomizationTabItem.Label = Lang.Translate(Strings.Section, Strings.CustomizationTab);
		}

		void ReleaseDesignerOutlets()
		{
			if (AdvancedTabView != null)
			{
				AdvancedTabView.Dispose();
				AdvancedTabView = null;
			}

			if (ComputerInformationTabItem != null)
			{
				ComputerInformationTabItem.Dispose();
				ComputerInformationTabItem = null;
			}

			if (GeneralTabItem != null)
			{
				GeneralTabItem.Dispose();
				GeneralTabItem = null;
			}

			if (ReportingTabItem != null)
			{
				ReportingTabItem.Dispose();
				ReportingTabItem = null;
			}

			if (UnattendedTabItem != null)
			{
				UnattendedTabItem.Dispose();
				UnattendedTabItem = null;
			}

			if (CustomizationTabItem != null)
			{
				CustomizationTabItem.Dispose();
				CustomizationTabItem = null;
			}
		}
	}
}
