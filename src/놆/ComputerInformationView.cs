/*
 * Registers a view class for the native runtime that adds nothing beyond its handle constructor.
 */
namespace 놆
{
	using System;
	using AppKit;
	using Foundation;
	using Serilog;

	[Register("ComputerInformationView")]
	public class ComputerInformationView : NSView
	{
		public ComputerInformationView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
