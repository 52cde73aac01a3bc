/*
 * Window class registered for the storyboard; MainWindowController's Window property casts to it,
 * so the storyboard window must use this class.
 */
using System;
using AppKit;
using Common.Client.Mac.Helpers;
using Foundation;
using RemoteSupport.Mac.Components;

namespace RemoteSupport.Mac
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
