/*
 * Empty AppKit window exposed to the Objective-C runtime as LiteMainWindow.
 */
using System;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register(nameof(LiteMainWindow))]
	public class LiteMainWindow : AppKit.NSWindow
	{
		public LiteMainWindow(IntPtr handle) : base(handle)
		{
		}
	}
}
