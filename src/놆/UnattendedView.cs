/*
 * Registers a native view class with only a handle constructor.
 */
namespace 놆
{
	using System;
	using AppKit;
	using Foundation;

	[Register("UnattendedView")]
	public class UnattendedView : NSView
	{
		public UnattendedView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
