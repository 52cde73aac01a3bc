using Foundation;

namespace MIVILIXClientApp.Mac.Views
{
	[Register ("UnattendedViewController")]
	partial class UnattendedViewController
	{
		[Outlet]
		AppKit.NSButton EnableUnattendedButton { get; set; }

		[Outlet]
		AppKit.NSButton EnableWakeOnLanCheckbox { get; set; }

		[Outlet]
		AppKit.NSTextField FeatureNotAvailableYetLabel { get; set; }

		[Outlet]
		AppKit.NSButton HelpButton { get; set; }

		[Outlet]
		AppKit.NSTextField PasswordLabel { get; set; }

		[Outlet]
		AppKit.NSSecureTextField PasswordTextField { get; set; }

		[Outlet]
		AppKit.NSTextField UnattendedDescriptionLabel { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (EnableUnattendedButton != null) {
				EnableUnattendedButton.Dispose ();
				EnableUnattendedButton = null;
			}

			if (EnableWakeOnLanCheckbox != null) {
				EnableWakeOnLanCheckbox.Dispose ();
				EnableWakeOnLanCheckbox = null;
			}

			if (FeatureNotAvailableYetLabel != null) {
				FeatureNotAvailableYetLabel.Dispose ();
				FeatureNotAvailableYetLabel = null;
			}

			if (HelpButton != null) {
				HelpButton.Dispose ();
				HelpButton = null;
			}

			if (PasswordLabel != null) {
				PasswordLabel.Dispose ();
				PasswordLabel = null;
			}

			if (PasswordTextField != null) {
				PasswordTextField.Dispose ();
				PasswordTextField = null;
			}

			if (UnattendedDescriptionLabel != null) {
				UnattendedDescriptionLabel.Dispose ();
				UnattendedDescriptionLabel = null;
			}
		}
	}
}
