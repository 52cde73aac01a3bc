/*
 * NSBox registered as SessionsSeparator, styled on creation as a custom box with a 3-point line
 * border.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register(nameof(SessionsSeparator))]
	public class SessionsSeparator : NSBox
	{
		public SessionsSeparator(IntPtr handle) : base(handle)
		{
			BorderType = NSBorderType.LineBorder;
			BoxType = NSBoxType.NSBoxCustom;
			BorderWidth = 3;
		}
	}
}
