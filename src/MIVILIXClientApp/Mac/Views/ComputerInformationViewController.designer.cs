using Foundation;

namespace MIVILIXClientApp.Mac.Views
{
	[Register ("ComputerInformationViewController")]
	partial class ComputerInformationViewController
	{
		[Outlet]
		AppKit.NSTextField FeatureNotAvailableYetLabel { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (FeatureNotAvailableYetLabel != null) {
				FeatureNotAvailableYetLabel.Dispose ();
				FeatureNotAvailableYetLabel = null;
			}
		}
	}
}
