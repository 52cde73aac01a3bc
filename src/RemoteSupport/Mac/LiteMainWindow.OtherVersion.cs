/*
 * Empty AppKit window registered with the Objective-C runtime as LiteMainWindow.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	[Register("LiteMainWindow")]
	public class LiteMainWindow : NSWindow
	{
		public LiteMainWindow(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
