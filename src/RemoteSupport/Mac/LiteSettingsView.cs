/*
 * Empty AppKit view exposed to the Objective-C runtime as LiteSettingsView.
 */
using System;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register(nameof(LiteSettingsView))]
	public class LiteSettingsView : AppKit.NSView
	{
		public LiteSettingsView(IntPtr handle) : base(handle)
		{
		}
	}
}
