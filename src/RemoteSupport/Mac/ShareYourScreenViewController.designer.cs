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
	partial class ShareYourScreenViewController
	{
		[Outlet]
		RemoteSupport.Mac.CopyAccessDetailsButton CopyAccessDetailsButton { get; set; }


		[Outlet]
		AppKit.NSTextField MyIdLabel { get; set; }


		[Outlet]
		AppKit.NSTextField MyIdTextField { get; set; }


		[Outlet]
		AppKit.NSTextField MyPasswordLabel { get; set; }


		[Outlet]
		RemoteSupport.Mac.PasswordTextField MyPasswordTextField { get; set; }


		[Outlet]
		RemoteSupport.Mac.RefreshPasswordButton RegeneratePasswordButton { get; set; }


		[Outlet]
		AppKit.NSTextField ShareYourScreenLabel { get; set; }
		
		[Outlet]
		AppKit.NSStackView MainStackView { get; set; }

		[Outlet]
		AppKit.NSTextField SubtitleLabel { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (CopyAccessDetailsButton != null) {
				CopyAccessDetailsButton.Dispose ();
				CopyAccessDetailsButton = null;
			}

			if (MyIdLabel != null) {
				MyIdLabel.Dispose ();
				MyIdLabel = null;
			}

			if (MyIdTextField != null) {
				MyIdTextField.Dispose ();
				MyIdTextField = null;
			}

			if (MyPasswordLabel != null) {
				MyPasswordLabel.Dispose ();
				MyPasswordLabel = null;
			}

			if (MyPasswordTextField != null) {
				MyPasswordTextField.Dispose ();
				MyPasswordTextField = null;
			}

			if (RegeneratePasswordButton != null) {
				RegeneratePasswordButton.Dispose ();
				RegeneratePasswordButton = null;
			}

			if (ShareYourScreenLabel != null) {
				ShareYourScreenLabel.Dispose ();
				ShareYourScreenLabel = null;
			}
			
			if (MainStackView != null) {
				MainStackView.Dispose ();
				MainStackView = null;
			}

			if (SubtitleLabel != null) {
					SubtitleLabel.Dispose ();
					SubtitleLabel = null;
			}
		}
	}
}
