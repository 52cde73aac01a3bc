/*
 * Nib-registered plain view with only the handle and archive constructors the runtime needs to
 * create it; it adds no behavior.
 */
using AppKit;
using Foundation;
using System;

namespace RemoteSupport
{
    [Register("MainView")]
    public class MainView : NSView
    {
        public MainView(IntPtr ptr) : base(ptr)
        {

        }

        [Export("initWithCoder:")]
        public MainView(NSCoder coder) : base(coder)
        {

        }

    }
}
