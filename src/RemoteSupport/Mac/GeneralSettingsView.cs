/*
 * AppKit view registered as GeneralSettingsView, built from a native handle when the interface
 * loads.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac;

[Register("GeneralSettingsView")]
public class GeneralSettingsView : NSView {
	public GeneralSettingsView (IntPtr handle) : base (handle)
	{}

	#region Constructors

	void SetupUIComponents ()
	{}

	#endregion
}
