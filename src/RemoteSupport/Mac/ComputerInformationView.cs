/*
 * AppKit view registered with Objective-C as ComputerInformationView, created from its native
 * handle when its nib loads.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac;

[Register("ComputerInformationView")]
public class ComputerInformationView : NSView
{
	public ComputerInformationView (IntPtr handle) : base (handle)
	{}

	#region Constructors

	void SetupUIComponents ()
	{}

	#endregion
}
