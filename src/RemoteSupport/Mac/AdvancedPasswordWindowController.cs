/*
 * Exposes a window controller to the Objective-C runtime as AdvancedPasswordWindowController,
 * built only from a native handle and adding nothing to NSWindowController.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register("AdvancedPasswordWindowController")]
	public class AdvancedPasswordWindowController : NSWindowController
    {
		public AdvancedPasswordWindowController(IntPtr handle)
            : base(handle)
        {
        }
        
        private void ReleaseDesignerOutlets()
        {
        }
    }
}
