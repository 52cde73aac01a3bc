// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;
using System.CodeDom.Compiler;

namespace RemoteSupport.Mac
{
	partial class PermissionsViewController
	{
		[Outlet]
		AppKit.NSTextField AccessibilityDescriptionLabel { get; set; }

		[Outlet]
		AppKit.NSTextField AccessibilityLabel { get; set; }

		[Outlet]
		AppKit.NSButton AccessibilityStatusButton { get; set; }

		[Outlet]
		AppKit.NSTextField FullDiskAccessDescriptionLabel { get; set; }

		[Outlet]
		AppKit.NSTextField FullDiskAccessLabel { get; set; }

		[Outlet]
		AppKit.NSButton FullDiskAccessStatusButton { get; set; }

		[Outlet]
		AppKit.NSButton OpenAccessibilityButton { get; set; }

		[Outlet]
		AppKit.NSButton OpenFullDiskAccessButton { get; set; }

		[Outlet]
		AppKit.NSButton OpenScreenRecordingButton { get; set; }

		[Outlet]
		AppKit.NSTextField PermissionInquiryLabel { get; set; }

		[Outlet]
		AppKit.NSTextField PermissionsWarningLabel { get; set; }

		[Outlet]
		AppKit.NSTextField ReviewSystemAccessLabel { get; set; }

		[Outlet]
		AppKit.NSButton ScreenRecordingStatusButton { get; set; }

		[Outlet]
		AppKit.NSTextField SessionRecordingDescriptionLabel { get; set; }

		[Outlet]
		AppKit.NSTextField SessionRecordingLabel { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (AccessibilityDescriptionLabel != null) {
				AccessibilityDescriptionLabel.Dispose ();
				AccessibilityDescriptionLabel = null;
			}

			if (AccessibilityLabel != null) {
				AccessibilityLabel.Dispose ();
				AccessibilityLabel = null;
			}

			if (AccessibilityStatusButton != null) {
				AccessibilityStatusButton.Dispose ();
				AccessibilityStatusButton = null;
			}

			if (FullDiskAccessLabel != null) {
				FullDiskAccessLabel.Dispose ();
				FullDiskAccessLabel = null;
			}

			if (FullDiskAccessDescriptionLabel != null) {
				FullDiskAccessDescriptionLabel.Dispose ();
				FullDiskAccessDescriptionLabel = null;
			}

			if (FullDiskAccessStatusButton != null) {
				FullDiskAccessStatusButton.Dispose ();
				FullDiskAccessStatusButton = null;
			}

			if (OpenAccessibilityButton != null) {
				OpenAccessibilityButton.Dispose ();
				OpenAccessibilityButton = null;
			}

			if (OpenFullDiskAccessButton != null) {
				OpenFullDiskAccessButton.Dispose ();
				OpenFullDiskAccessButton = null;
			}

			if (OpenScreenRecordingButton != null) {
				OpenScreenRecordingButton.Dispose ();
				OpenScreenRecordingButton = null;
			}

			if (PermissionInquiryLabel != null) {
				PermissionInquiryLabel.Dispose ();
				PermissionInquiryLabel = null;
			}

			if (PermissionsWarningLabel != null) {
				PermissionsWarningLabel.Dispose ();
				PermissionsWarningLabel = null;
			}

			if (ReviewSystemAccessLabel != null) {
				ReviewSystemAccessLabel.Dispose ();
				ReviewSystemAccessLabel = null;
			}

			if (ScreenRecordingStatusButton != null) {
				ScreenRecordingStatusButton.Dispose ();
				ScreenRecordingStatusButton = null;
			}

			if (SessionRecordingDescriptionLabel != null) {
				SessionRecordingDescriptionLabel.Dispose ();
				SessionRecordingDescriptionLabel = null;
			}

			if (SessionRecordingLabel != null) {
				SessionRecordingLabel.Dispose ();
				SessionRecordingLabel = null;
			}
		}
	}
}
