using Foundation;
using MIVILIXClientApp.Mac.Customizations;

namespace MIVILIXClientApp.Mac.Views
{
	[Register ("RemoteComputerAccessViewController")]
	partial class RemoteComputerAccessViewController
	{
		[Outlet]
		CustomButton ConnectButton { get; set; }

		[Outlet]
		AppKit.NSTextField PasswordLabel { get; set; }

		[Outlet]
		AppKit.NSSecureTextField PasswordTextField { get; set; }

		[Outlet]
		AppKit.NSTextField RemoteComputerAccessLabel { get; set; }

		[Outlet]
		AppKit.NSComboBox RemoteIdCombobox { get; set; }

		[Outlet]
		AppKit.NSTextField RemoteIdLabel { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (ConnectButton != null) {
				ConnectButton.Dispose ();
				ConnectButton = null;
			}

			if (PasswordLabel != null) {
				PasswordLabel.Dispose ();
				PasswordLabel = null;
			}

			if (PasswordTextField != null) {
				PasswordTextField.Dispose ();
				PasswordTextField = null;
			}

			if (RemoteComputerAccessLabel != null) {
				RemoteComputerAccessLabel.Dispose ();
				RemoteComputerAccessLabel = null;
			}

			if (RemoteIdCombobox != null) {
				RemoteIdCombobox.Dispose ();
				RemoteIdCombobox = null;
			}

			if (RemoteIdLabel != null) {
				RemoteIdLabel.Dispose ();
				RemoteIdLabel = null;
			}
		}
	}
}
