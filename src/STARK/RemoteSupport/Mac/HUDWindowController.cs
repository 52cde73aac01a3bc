/*
 * Makes the HUD window translucent and floating above normal windows once its nib has loaded.
 */
using System;
using Foundation;
using AppKit;

namespace STARK.RemoteSupport.Mac
{
    public partial class HUDWindowController : NSWindowController
    {
        public HUDWindowController (IntPtr handle) : base (handle)
        {
        }

        // Called when created from unmanaged code
        public HUDWindowController ()
        {
        }
        
        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
            // Opacity must be off for the 60%-alpha white background to show what lies behind.
            Window.IsOpaque = false;
            Window.BackgroundColor = NSColor.FromCalibratedWhite (1, 0.6f);
            Window.Level = NSWindowLevel.Floating;
        }
    }
}
