/*
 * Settings page for language choice and updates, registered as LiteSettingsViewController.
 * AwakeFromNib fills the language combo box from Lang.AvailableLangs, selects the current language
 * and listens for selection changes. A new choice sets Lang.Current and posts the language-changed
 * notification. ViewDidLoad hides the update button, mirrors the stored AutoUpdate setting in the
 * checkbox and writes the labels. Each label pass also starts a background update check; its
 * result is written back on the main thread and reveals the update button when a newer version
 * exists.
 */
using System;
using System.Linq;
using System.Threading;
using AppKit;
using Common.Client;
using Foundation;
using RemoteSupport.Mac.Models;
using Serilog;
using Settings = Common.Client.Settings;

namespace RemoteSupport.Mac
{
	[Register(nameof(LiteSettingsViewController))]
	public class LiteSettingsViewController : NSViewController
	{
		readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		public LiteSettingsViewController(IntPtr handle) : base(handle)
		{
		}

		[Outlet]
		NSButton AutomaticUpdateCheckbox { get; set; }

		[Outlet]
		NSComboBox ChangeLanguageCombobox { get; set; }

		[Outlet]
		NSTextField LanguageLabel { get; set; }

		[Outlet]
		NSButton UpdateButton { get; set; }

		[Outlet]
		NSTextField VersionAvailableLabel { get; set; }

		[Outlet]
		NSTextField YourVersionLabel { get; set; }

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();

			// Without the combo box outlet there is nothing to fill or observe, so setup stops
			// here.
			if (ChangeLanguageCombobox == null)
			{
				return;
			}

			var availableLangs = Lang.AvailableLangs;
			var currentLang = Lang.Current;

			// Populate NSComboBox
			ChangeLanguageCombobox.DataSource = new LanguagesComboBoxDatasource(availableLangs);

			// Select current lang in NSComboBox
			if (availableLangs.ContainsKey(currentLang))
			{
				// The position comes from the key order of AvailableLangs, which must match the
				// order the data source lists items in. For keys en, fr, de and current language
				// fr, the index is 1.
				int index = availableLangs.Keys.ToList().IndexOf(currentLang);
				ChangeLanguageCombobox.SelectItem(index);
			}

			// Add selection change handler
			notificationCenter.AddObserver(NSComboBox.SelectionDidChangeNotification,
										   HandleSelectionChange,
										  ChangeLanguageCombobox);
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			UpdateButton.Hidden = true;
			AutomaticUpdateCheckbox.State = Settings.GlobalSettings.AutoUpdate ? NSCellStateValue.On : NSCellStateValue.Off;
			SetLabels();
			notificationCenter.AddObserver((NSString)Strings.nsnotification_LanguageChanged, HandleLangChange);
		}

		void HandleLangChange(NSNotification notification)
		{
			Log.Debug(nameof(HandleLangChange));
			InvokeOnMainThread(SetLabels);
		}

		void SetLabels()
		{
			LanguageLabel.StringValue = Lang.Translate(Strings.Section, Strings.ChooseLanguage);
			YourVersionLabel.StringValue = Lang.Translate(Strings.Section, Strings.YourVersionIs) + Strings.ColonSpace + Product.CurrentVersion;
			AutomaticUpdateCheckbox.Title = Lang.Translate(Strings.Section, Strings.InstallAutomatically);
			VersionAvailableLabel.StringValue = Lang.Translate(Strings.Section, Strings.UpdateSearch);

			// Runs on every label pass, so each language change also repeats the update check on a
			// fresh thread.
			new Thread(CheckForUpdates).Start();
		}

		void HandleSelectionChange(NSNotification notification)
		{
			var dataSource = ChangeLanguageCombobox.DataSource as LanguagesComboBoxDatasource;
			Lang newLangToUse = dataSource?.LangValueForItem(ChangeLanguageCombobox, (int)ChangeLanguageCombobox.SelectedIndex);
			Lang.Current = newLangToUse.Code;
			// This controller observes the same notification, so posting it re-runs SetLabels here
			// as well as refreshing other views.
			notificationCenter.PostNotificationName(Strings.nsnotification_LanguageChanged, null);
		}

		[Action("InstallNewUpdatesCheckedChanged:")]
		void InstallNewUpdatesCheckedChanged(NSObject sender)
		{
			Log.Debug(nameof(InstallNewUpdatesCheckedChanged));
			Log.Debug(Strings.InstallNewUpdatesCheckedChanged_ + (AutomaticUpdateCheckbox.State.Equals(NSCellStateValue.On) ? Strings.Checked : Strings.Unchecked));
			// The stored setting follows the checkbox: On writes true, and any other state writes
			// false.
			Settings.GlobalSettings.AutoUpdate = AutomaticUpdateCheckbox.State.Equals(NSCellStateValue.On);
		}

		[Action("UpdateButtonClicked:")]
		void UpdateButtonClicked(NSObject sender)
		{
			var sb = NSStoryboard.FromName("UpdateScreen", null);
			var wc = sb.InstantiateControllerWithIdentifier("UpdateScreenWindow") as NSWindowController;
			wc.Window.Title = Product.Name;
			wc.ShowWindow(this);
		}

		void CheckForUpdates()
		{
			var isUpdateNeeded = Product.IsUpdateNeeded(out string latestVersion);
			// BeginInvokeOnMainThread queues the UI update without waiting, so the background
			// thread ends right after.
			BeginInvokeOnMainThread(() =>
			{
				if (isUpdateNeeded)
				{
					// Joins the translated NewVersionAvailable text, Strings.ColonSpace, the
					// translated Version text, Strings.ColonSpace and latestVersion, in that
					// order.
					VersionAvailableLabel.StringValue = Lang.Translate(Strings.Section, Strings.NewVersionAvailable) + Strings.ColonSpace + Lang.Translate(Strings.Section, Strings.Version) + Strings.ColonSpace + latestVersion;
					UpdateButton.Hidden = false;
					UpdateButton.Title = Lang.Translate(Strings.Section, Strings.ShowDetails);
				}
				else
				{
					VersionAvailableLabel.StringValue = Lang.Translate(Strings.Section, Strings.UpdateSearch);
					UpdateButton.Hidden = true;
				}
			});
		}

		void ReleaseDesignerOutlets()
		{
			if (ChangeLanguageCombobox != null)
			{
				ChangeLanguageCombobox.Dispose();
				ChangeLanguageCombobox = null;
			}

			if (LanguageLabel != null)
			{
				LanguageLabel.Dispose();
				LanguageLabel = null;
			}

			if (YourVersionLabel != null)
			{
				YourVersionLabel.Dispose();
				YourVersionLabel = null;
			}

			if (VersionAvailableLabel != null)
			{
				VersionAvailableLabel.Dispose();
				VersionAvailableLabel = null;
			}

			if (UpdateButton != null)
			{
				UpdateButton.Dispose();
				UpdateButton = null;
			}

			if (AutomaticUpdateCheckbox != null)
			{
				AutomaticUpdateCheckbox.Dispose();
				AutomaticUpdateCheckbox = null;
			}
		}
	}
}
