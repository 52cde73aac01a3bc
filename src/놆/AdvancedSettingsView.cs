/*
 * Registers a native-backed view class that adds no behavior beyond its handle constructor.
 */
namespace 놆
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;
	using Serilog;

	[Register("AdvancedSettingsView")]
	public class AdvancedSettingsView : NSView
	{
		public AdvancedSettingsView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
