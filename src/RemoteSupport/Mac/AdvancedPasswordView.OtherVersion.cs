namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	/// <summary>
	/// View registered under this name for the password window.
	/// </summary>
	[Register("remotesupport_mac_AdvancedPasswordView")]
	public class AdvancedPasswordView : NSView
	{
		public AdvancedPasswordView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
