/*
 * Nib-registered window with the handle and archive constructors; AwakeFromNib only forwards to
 * the base class, so nothing is set up here.
 */
using AppKit;
using Foundation;
using System;

namespace RemoteSupport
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
