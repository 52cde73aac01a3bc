using Foundation;

namespace MIVILIXClientApp.Mac.Views
{
	[Register ("ReportingViewController")]
	partial class ReportingViewController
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
