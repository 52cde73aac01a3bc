/*
 * Registers a handle-constructed view class with an empty setup method.
 */
namespace 놆
{
	using AppKit;
	using Foundation;
	using System;

	[Register("HUDView")]
	public class HUDView : NSView
	{
		public HUDView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
