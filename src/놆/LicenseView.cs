/*
 * Registers a view class bound by handle; its private setup method is empty.
 */
namespace 놆
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;
	using Serilog;

	[Register("LicenseView")]
	public class LicenseView : NSView
	{
		public LicenseView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
