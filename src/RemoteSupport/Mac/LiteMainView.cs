/*
 * Empty AppKit view exposed to the Objective-C runtime as LiteMainView.
 */
using System;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register(nameof(LiteMainView))]
	public class LiteMainView : AppKit.NSView
	{
		public LiteMainView(IntPtr handle) : base(handle)
		{
		}
	}
}
