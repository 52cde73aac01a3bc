namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	/// <summary>
	/// Window registered under this name for the password prompt.
	/// </summary>
	[Register("remotesupport_mac_AdvancedPasswordWindow")]
	public class AdvancedPasswordWindow : NSWindow
	{
		public AdvancedPasswordWindow(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
