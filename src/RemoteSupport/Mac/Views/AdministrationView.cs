/*
 * An NSView subclass registered with the Objective-C runtime so the administration nib can
 * instantiate it; it adds no behaviour.
 */
using System;
using Foundation;
using AppKit;

namespace RemoteSupport.Mac.Views
{
	[Register("AdministrationView")]
	public class AdministrationView : NSView
	{
		public AdministrationView(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public AdministrationView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		void Initialize()
		{
		}
	}
}
