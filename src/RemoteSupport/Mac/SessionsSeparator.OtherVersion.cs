/*
 * NSBox registered as remotesupport_mac_SessionsSeparator, styled on creation as a custom box with
 * a 3-point line border.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	[Register("remotesupport_mac_SessionsSeparator")]
	public class SessionsSeparator : NSBox
	{
		public SessionsSeparator(IntPtr handle)
			: base(handle)
		{
			this.BorderType = NSBorderType.LineBorder;
			this.BoxType = NSBoxType.NSBoxCustom;
			this.BorderWidth = 3;
		}
	}
}
