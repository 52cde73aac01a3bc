/*
 * Storyboard-registered view; its handle constructor lets the native side create the view, and it
 * adds no behavior of its own.
 */
using AppKit;
using Foundation;
using System;

namespace RemoteSupport.Mac
{
    [Register("AdvancedSettingsView")]
    public class AdvancedSettingsView : NSView
    {
        public AdvancedSettingsView(IntPtr handle) : base(handle)
        {
        }

        void cleanup()
        {
        }
    }
}
