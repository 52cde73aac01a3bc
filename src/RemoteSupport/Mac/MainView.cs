/*
 * Storyboard-backed view; both construction paths, native handle and archive decoding, call the
 * same initialize method.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    [Register("MainView")]
    public class MainView : NSView
    {
        public MainView(IntPtr handle) : base(handle)
        {
            initialize();
        }

        [Export("initWithCoder:")]
        public MainView(NSCoder coder) : base(coder)
        {
            initialize();
        }

        void initialize()
        {
        }
    }
}
