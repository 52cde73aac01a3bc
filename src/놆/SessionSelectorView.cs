/*
 * An NSView subclass registered for nib loading, with the two standard constructors and an empty
 * Initialize hook.
 */
using System;
using AppKit;
using Foundation;
using CoreGraphics;
using 놆.a;

namespace 놆
{
	[Register("SessionSelectorView")]
	public class SessionSelectorView : NSView
	{
		public SessionSelectorView (IntPtr handle) : base (handle)
		{
			this.Initialize();
		}

		[Export ("initWithCoder:")]
		public SessionSelectorView (NSCoder coder) : base (coder)
		{
			this.Initialize();
		}

		private void Initialize()
		{ }
	}
}
