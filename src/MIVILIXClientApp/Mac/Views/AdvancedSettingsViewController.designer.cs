using Foundation;

namespace MIVILIXClientApp.Mac.Views
{
	[Register ("AdvancedSettingsViewController")]
	partial class AdvancedSettingsViewController
	{
		[Outlet]
		AppKit.NSView AdvancedSettingsContainerView { get; set; }

		[Outlet]
		AppKit.NSButton ComputerInformationButton { get; set; }

		[Outlet]
		AppKit.NSButton CustomizationButton { get; set; }

		[Outlet]
		AppKit.NSButton GeneralButton { get; set; }

		[Outlet]
		AppKit.NSButton ReportingButton { get; set; }

		[Outlet]
		AppKit.NSButton UnattendedButton { get; set; }

		[Action ("ComputerInformationButtonClicked:")]
		partial void ComputerInformationButtonClicked (Foundation.NSObject sender);

		[Action ("CustomizationButtonClicked:")]
		partial void CustomizationButtonClicked (Foundation.NSObject sender);

		[Action ("GeneralButtonClicked:")]
		partial void GeneralButtonClicked (Foundation.NSObject sender);

		[Action ("ReportingButtonClicked:")]
		partial void ReportingButtonClicked (Foundation.NSObject sender);

		[Action ("UnattendedButtonClicked:")]
		partial void UnattendedButtonClicked (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (AdvancedSettingsContainerView != null) {
				AdvancedSettingsContainerView.Dispose ();
				AdvancedSettingsContainerView = null;
			}

			if (ComputerInformationButton != null) {
				ComputerInformationButton.Dispose ();
				ComputerInformationButton = null;
			}

			if (CustomizationButton != null) {
				CustomizationButton.Dispose ();
				CustomizationButton = null;
			}

			if (GeneralButton != null) {
				GeneralButton.Dispose ();
				GeneralButton = null;
			}

			if (ReportingButton != null) {
				ReportingButton.Dispose ();
				ReportingButton = null;
			}

			if (UnattendedButton != null) {
				UnattendedButton.Dispose ();
				UnattendedButton = null;
			}
		}
	}
}
