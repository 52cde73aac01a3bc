/*
 * Registered as TwoFAView so the two-factor nib can create it; it adds no behaviour.
 */
using System;
using Foundation;
using AppKit;

namespace RemoteSupport.Mac.Views
{
	[Register("TwoFAView")]
	public class TwoFAView : NSView
	{
		public TwoFAView(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public TwoFAView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		void Initialize()
		{
		}
	}
}
