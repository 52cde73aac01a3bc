/*
 * Registers a native-backed view class whose private setup method is empty and uncalled.
 */
namespace 놆
{
	using System;
	using AppKit;
	using Foundation;
	using Serilog;

	[Register("ReportingView")]
	public class ReportingView : NSView
	{
		public ReportingView(IntPtr handle)
			: base(handle)
		{
		}

		private void Initialize()
		{
		}
	}
}
