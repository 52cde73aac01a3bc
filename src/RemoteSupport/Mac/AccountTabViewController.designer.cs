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
	partial class AccountTabViewController
	{
		[Outlet]
		AppKit.NSTabViewItem EditYourInformationTabItem { get; set; }


		[Outlet]
		AppKit.NSTabViewItem ForgotPasswordTabItem { get; set; }


		[Outlet]
		AppKit.NSTabViewItem LoginTabItem { get; set; }


		[Outlet]
		AppKit.NSTabViewItem RegisterTabItem { get; set; }


		[Outlet]
		AppKit.NSTabView TabView { get; set; }

		
		void ReleaseDesignerOutlets ()
		{
			if (EditYourInformationTabItem != null) {
				EditYourInformationTabItem.Dispose ();
				EditYourInformationTabItem = null;
			}

			if (ForgotPasswordTabItem != null) {
				ForgotPasswordTabItem.Dispose ();
				ForgotPasswordTabItem = null;
			}

			if (LoginTabItem != null) {
				LoginTabItem.Dispose ();
				LoginTabItem = null;
			}

			if (RegisterTabItem != null) {
				RegisterTabItem.Dispose ();
				RegisterTabItem = null;
			}

			if (TabView != null) {
				TabView.Dispose ();
				TabView = null;
			}
		}
	}
}
