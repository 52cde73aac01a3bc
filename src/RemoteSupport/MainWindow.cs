/*
 * Nib-registered window with the handle and archive constructors; AwakeFromNib only forwards to
 * the base class, so nothing is set up here.
 */
using AppKit;
using Foundation;
using System;

namespace RemoteSupport
{
    [Register("MainWindow")]
    public class MainWindow : NSWindow
    {
        public MainWindow(IntPtr handle) : base(handle)
        {

        }

        [Export("initWithCoder:")]
        public MainWindow(NSCoder coder) : base(coder)
        {

        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
