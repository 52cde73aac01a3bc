/*
 * Registers a view class for the native runtime; its only constructor takes a handle.
 */
namespace 놆
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;
	using Serilog;

	[Register("GeneralSettingsView")]
	public class GeneralSettingsView : NSView
	{
		public GeneralSettingsView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
