using Foundation;

namespace MIVILIXClientApp.Mac.Views
{
	[Register ("GeneralSettingsViewController")]
	partial class GeneralSettingsViewController
	{
		[Outlet]
		AppKit.NSButton AutomaticUpdateCheckbox { get; set; }

		[Outlet]
		AppKit.NSButton BrowseButton { get; set; }

		[Outlet]
		AppKit.NSComboBox ChangeLanguageComboBox { get; set; }

		[Outlet]
		AppKit.NSTextField LanguageLabel { get; set; }

		[Outlet]
		AppKit.NSTextField SessionRecordingsDirectoryLabel { get; set; }

		[Outlet]
		AppKit.NSPathControl SessionRecordingsPathControl { get; set; }

		[Outlet]
		AppKit.NSButton UpdateButton { get; set; }

		[Outlet]
		AppKit.NSTextField VersionAvailableLabel { get; set; }

		[Outlet]
		AppKit.NSTextField YourVersionLabel { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (AutomaticUpdateCheckbox != null) {
				AutomaticUpdateCheckbox.Dispose ();
				AutomaticUpdateCheckbox = null;
			}

			if (BrowseButton != null) {
				BrowseButton.Dispose ();
				BrowseButton = null;
			}

			if (ChangeLanguageComboBox != null) {
				ChangeLanguageComboBox.Dispose ();
				ChangeLanguageComboBox = null;
			}

			if (LanguageLabel != null) {
				LanguageLabel.Dispose ();
				LanguageLabel = null;
			}

			if (SessionRecordingsDirectoryLabel != null) {
				SessionRecordingsDirectoryLabel.Dispose ();
				SessionRecordingsDirectoryLabel = null;
			}

			if (SessionRecordingsPathControl != null) {
				SessionRecordingsPathControl.Dispose ();
				SessionRecordingsPathControl = null;
			}

			if (UpdateButton != null) {
				UpdateButton.Dispose ();
				UpdateButton = null;
			}

			if (VersionAvailableLabel != null) {
				VersionAvailableLabel.Dispose ();
				VersionAvailableLabel = null;
			}

			if (YourVersionLabel != null) {
				YourVersionLabel.Dispose ();
				YourVersionLabel = null;
			}
		}
	}
}
