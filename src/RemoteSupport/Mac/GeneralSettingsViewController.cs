/*
 * Drives the general settings pane: language choice, the automatic-update preference, and display
 * of the current and available versions. Choosing a language sets Lang.Current and posts
 * RELOADTRANSLATIONS on the default notification center, and every controller observing that name
 * re-runs its SetText on the main thread. SetText also starts a background thread that asks
 * Product whether an update is needed, then returns to the main thread to show the new version and
 * the update button. Toggling the checkbox writes straight to the global settings, and the update
 * button opens a window from the main storyboard.
 */
using System;
using System.Linq;
using AppKit;
using Common.Client;
using Foundation;
using RemoteSupport.Mac.Models;
using Serilog;
using Settings = Common.Client.Settings;

namespace RemoteSupport.Mac
{
	[Register("GeneralSettingsViewController")]
	public class GeneralSettingsViewController : NSViewController
	{
		/// <summary>
		/// The default center is shared app-wide, so a RELOADTRANSLATIONS post from here also
		/// reaches the reporting and unattended controllers.
		/// </summary>
		readonly NSNotificationCenter NotificationCenter = NSNotificationCenter.DefaultCenter;

		#region Computed Properties
		[Outlet]
		private NSButton AutomaticUpdateCheckbox { get; set; }

		[Outlet]
		private NSButton BrowseButton { get; set; }

		[Outlet]
		private NSComboBox ChangeLanguageComboBox { get; set; }

		[Outlet]
		private NSTextField LanguageLabel { get; set; }

		[Outlet]
		private NSTextField SessionRecordingsDirectoryLabel { get; set; }

		[Outlet]
		private NSPathControl SessionRecordingsPathControl { get; set; }

		[Outlet]
		private NSButton UpdateButton { get; set; }

		[Outlet]
		private NSTextField VersionAvailableLabel { get; set; }

		[Outlet]
		private NSTextField YourVersionLabel { get; set; }
		#endregion

		#region Constructors
		public GeneralSettingsViewController(IntPtr handle) : base(handle)
		{
		}

		public GeneralSettingsViewController() : base(nameof(GeneralSettingsViewController), NSBundle.MainBundle)
		{
		}
		#endregion

		#region Override Methods
		public override void AwakeFromNib()
		{
			base.AwakeFromNib();

			// Skips all language setup when the combo box outlet isn't connected at the time the
			// nib wakes.
			if (ChangeLanguageComboBox != null)
			{
				var availableLangs = Lang.AvailableLangs;
				var lang = Lang.Current;

				ChangeLanguageComboBox.DataSource = new LanguagesComboBoxDatasource(availableLangs);

                if (availableLangs.ContainsKey(lang))
                {
                    // Uses the current language's position in the dictionary's key order, e.g.
                    // keys en, de, fr with Current de selects row 1; when Current isn't a key,
                    // nothing is selected.
                    var selectedIndex = availableLangs.Keys.ToList().IndexOf(lang);
                    ChangeLanguageComboBox.SelectItem(selectedIndex);
                }

				// translate combobox
				NotificationCenter.AddObserver(NSComboBox.SelectionDidChangeNotification, (notif) => {
					var dataSource = ChangeLanguageComboBox.DataSource as LanguagesComboBoxDatasource;
					var selectedLang = dataSource?.LangValueForItem(ChangeLanguageComboBox, ChangeLanguageComboBox.SelectedIndex);

					Lang.Current = selectedLang.Code;

					// Posting this also re-runs this controller's own SetText through the observer
					// added in ViewDidLoad.
					NotificationCenter.PostNotificationName(Constants.RELOADTRANSLATIONS, null);
				}, ChangeLanguageComboBox);
			}
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// The update button stays hidden until GetUpdateValues reports a newer version; the
			// session recordings controls are hidden and never shown here.
			UpdateButton.Hidden = true;
			AutomaticUpdateCheckbox.State = Settings.GlobalSettings.AutoUpdate ? NSCellStateValue.On : NSCellStateValue.Off;
			SessionRecordingsDirectoryLabel.Hidden = true;
			BrowseButton.Hidden = true;
			SessionRecordingsPathControl.Hidden = true;
			SetText();

			// Notifications are delivered on the posting thread, so SetText is pushed to the main
			// thread before it touches any views.
			NotificationCenter.AddObserver((NSString)Constants.RELOADTRANSLATIONS, (notif) => {
				Log.Debug("99999 reload translations. 99999");

				InvokeOnMainThread(SetText);
			});
		}

		void SetText()
		{
			LanguageLabel.StringValue = Lang.Translate("mac_general_language_label");
			YourVersionLabel.StringValue = Lang.Translate(Strings.Section, Strings.YourVersionIs) + Strings.ColonSpace + Product.CurrentVersion;
			AutomaticUpdateCheckbox.Title = Lang.Translate("mac_general_install_new_updates_automatically");

            // Shows the base text at once; GetUpdateValues overwrites it when the check finishes.
            VersionAvailableLabel.StringValue = Lang.Translate("mac_general_version_available");

            // A separate thread keeps a slow IsUpdateNeeded call off the main thread; every
            // SetText run, including each language change, starts another check.
            new System.Threading.Thread(GetUpdateValues).Start();
        }

        private void GetUpdateValues()
        {
            bool isUpdateNeeded = Product.IsUpdateNeeded(out string newVersion);

            // AppKit views must be changed on the main thread, and the check's result and
            // newVersion are captured for that block.
            BeginInvokeOnMainThread(() =>
            {
                if (isUpdateNeeded)
                {
                    // Joins the base text, the new-version text and newVersion, separated by
                    // spaces.
                    VersionAvailableLabel.StringValue = Lang.Translate("mac_general_version_available") + " " + Lang.Translate("mac_general_version_available_new_version") + " " + newVersion;
                    UpdateButton.Hidden = false;
                    UpdateButton.Title = Lang.Translate("update_now");
                }
                else
                {
                    VersionAvailableLabel.StringValue = Lang.Translate("mac_general_version_available");
                    UpdateButton.Hidden = true;
                }
            });
        }
        #endregion

        #region Actions
        [Action("InstallNewUpdatesCheckedChanged:")]
		private void InstallUpdatesCheckbox_OnActivated(NSObject sender)
		{
			Log.Debug("------ user has clicked on the InstallNewUpdates checkbox ------");
			Log.Debug("Setting new value: " + ((this.AutomaticUpdateCheckbox.State == NSCellStateValue.On) ? "ON" : "OFF"));

			// Saved on every toggle, with no separate save step.
			Settings.GlobalSettings.AutoUpdate = this.AutomaticUpdateCheckbox.State == NSCellStateValue.On;
		}

		[Action("UpdateButtonClicked:")]
		private void UpdateButton_Onactivated(NSObject sender)
		{
			NSStoryboard storyboard = NSStoryboard.FromName(Constants.MainStoryBoardName, null);
			// A new window controller is created from the storyboard identifier on each click.
			NSWindowController newWindowController = storyboard.InstantiateControllerWithIdentifier(Constants.UpdateWindowControllerIdentifier) as NSWindowController;
			newWindowController.Window.Title = Product.Name;
			newWindowController.ShowWindow(this);
		}
		#endregion
	}
}
