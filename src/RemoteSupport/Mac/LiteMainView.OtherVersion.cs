/*
 * Empty AppKit view registered with the Objective-C runtime as LiteMainView.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	[Register("LiteMainView")]
	public class LiteMainView : NSView
	{
		public LiteMainView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
