/*
 * AppKit view registered with Objective-C as LicenseView, created from its native handle when the
 * interface loads.
 */
using System;
using AppKit;
using Common.Client.Models;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register ("LicenseView")]
	public class LicenseView : NSView
	{
		public LicenseView (IntPtr handle) : base (handle)
		{

		}

		void SetupUIComponents ()
		{

		}
	}
}
