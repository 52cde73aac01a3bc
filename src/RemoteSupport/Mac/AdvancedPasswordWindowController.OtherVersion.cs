namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	/// <summary>
	/// Window controller registered under this name for the password window.
	/// </summary>
	[Register("remotesupport_mac_AdvancedPasswordWindowController")]
	public class AdvancedPasswordWindowController : NSWindowController
	{
		public AdvancedPasswordWindowController(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
