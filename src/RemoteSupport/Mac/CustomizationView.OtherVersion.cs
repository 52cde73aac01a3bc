namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	/// <summary>
	/// View registered under this name for the customization tab.
	/// </summary>
	[Register("remotesupport_mac_CustomizationView")]
	public class CustomizationView : NSView
	{
		public CustomizationView(IntPtr handle)
			: base(handle)
		{ }

		private void Initialize()
		{
		}
	}
}
