/*
 * Empty AppKit view exposed to the Objective-C runtime as CustomizationView.
 */
using System;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register(nameof(CustomizationView))]
	public class CustomizationView : AppKit.NSView
	{
		public CustomizationView(IntPtr handle) : base(handle)
		{
		}
	}
}
