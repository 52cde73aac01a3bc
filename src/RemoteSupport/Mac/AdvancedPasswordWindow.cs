/*
 * Exposes an AppKit window with no added behavior to the Objective-C runtime as
 * AdvancedPasswordWindow, built only from an existing native handle.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register("AdvancedPasswordWindow")]
	public class AdvancedPasswordWindow : NSWindow
    {
		public AdvancedPasswordWindow(IntPtr handle)
            : base(handle)
        {
        }
        
        private void ReleaseDesignerOutlets()
        {
        }
    }
}
