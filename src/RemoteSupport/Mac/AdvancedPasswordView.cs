/*
 * Exposes an empty AppKit view to the Objective-C runtime as AdvancedPasswordView, created only
 * from an existing native handle.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register("AdvancedPasswordView")]
	public class AdvancedPasswordView : NSView
    {
		public AdvancedPasswordView(IntPtr handle)
            : base(handle)
        {

        }
        
        private void ReleaseDesignerOutlets()
        {
        }
    }
}
