/*
 * Empty AppKit view registered with the Objective-C runtime as LiteSettingsView.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	[Register("LiteSettingsView")]
	public class LiteSettingsView : NSView
	{
		public LiteSettingsView(IntPtr handle)
			: base(handle)
		{ }

		private void Initialize()
		{
		}
	}
}
