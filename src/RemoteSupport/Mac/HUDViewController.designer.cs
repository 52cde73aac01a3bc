// WARNING
// 
// This file has been generated automatically by Xamarin Studio Community to
// store outlets and actions made in the Xcode designer. If it is removed, they
// will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;

namespace RemoteSupport.Mac
{
	[Register ("HUDViewController")]
	partial class HUDViewController
	{
		[Outlet]
		AppKit.NSTextField AverageDataDownloadedLabel { get; set; }

		[Outlet]
		AppKit.NSTextField AverageDataUploadedLabel { get; set; }

		[Outlet]
		AppKit.NSTextFieldCell DataDownloadedLabel { get; set; }

		[Outlet]
		AppKit.NSTextField DataUploadedLabel { get; set; }

		[Outlet]
		AppKit.NSTextField DirectConnectionLabel { get; set; }

		[Outlet]
		AppKit.NSTextField FPSLabel { get; set; }

		[Outlet]
		AppKit.NSTextField LatencyLabel { get; set; }

		[Outlet]
		AppKit.NSTextField RelayLabel { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (LatencyLabel != null) {
				LatencyLabel.Dispose ();
				LatencyLabel = null;
			}

			if (FPSLabel != null) {
				FPSLabel.Dispose ();
				FPSLabel = null;
			}

			if (RelayLabel != null) {
				RelayLabel.Dispose ();
				RelayLabel = null;
			}

			if (DirectConnectionLabel != null) {
				DirectConnectionLabel.Dispose ();
				DirectConnectionLabel = null;
			}

			if (DataDownloadedLabel != null) {
				DataDownloadedLabel.Dispose ();
				DataDownloadedLabel = null;
			}

			if (DataUploadedLabel != null) {
				DataUploadedLabel.Dispose ();
				DataUploadedLabel = null;
			}

			if (AverageDataUploadedLabel != null) {
				AverageDataUploadedLabel.Dispose ();
				AverageDataUploadedLabel = null;
			}

			if (AverageDataDownloadedLabel != null) {
				AverageDataDownloadedLabel.Dispose ();
				AverageDataDownloadedLabel = null;
			}
		}
	}
}
