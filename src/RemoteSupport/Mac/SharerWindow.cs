/*
 * Window class for the sharer storyboard window; SharerWindowController's Window property casts to
 * it, so the storyboard must use this class.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    [Register("SharerWindow")]
    public class SharerWindow : NSWindow
    {
        public SharerWindow(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public SharerWindow(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
