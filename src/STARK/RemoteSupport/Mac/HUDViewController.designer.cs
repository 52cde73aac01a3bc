using Foundation;

namespace STARK.RemoteSupport.Mac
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
		AppKit.NSTextField FrameDropsLabel { get; set; }

		[Outlet]
		AppKit.NSTextField LatencyLabel { get; set; }

		[Outlet]
		AppKit.NSTextField RelayLabel { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (AverageDataDownloadedLabel != null) {
				AverageDataDownloadedLabel.Dispose ();
				AverageDataDownloadedLabel = null;
			}

			if (AverageDataUploadedLabel != null) {
				AverageDataUploadedLabel.Dispose ();
				AverageDataUploadedLabel = null;
			}

			if (DataDownloadedLabel != null) {
				DataDownloadedLabel.Dispose ();
				DataDownloadedLabel = null;
			}

			if (DataUploadedLabel != null) {
				DataUploadedLabel.Dispose ();
				DataUploadedLabel = null;
			}

			if (DirectConnectionLabel != null) {
				DirectConnectionLabel.Dispose ();
				DirectConnectionLabel = null;
			}

			if (FPSLabel != null) {
				FPSLabel.Dispose ();
				FPSLabel = null;
			}

			if (LatencyLabel != null) {
				LatencyLabel.Dispose ();
				LatencyLabel = null;
			}

			if (RelayLabel != null) {
				RelayLabel.Dispose ();
				RelayLabel = null;
			}

			if (FrameDropsLabel != null) {
				FrameDropsLabel.Dispose ();
				FrameDropsLabel = null;
			}
		}
	}
}
