/*
 * Nib-registered plain view with just the handle and archive constructors needed to instantiate
 * it; it adds no drawing or behavior.
 */
using AppKit; 
using Foundation;
using System;

namespace RemoteSupport
{
    [Register("ProgressView")]
    public class ProgressView : NSView
    {
        public ProgressView(IntPtr ptr) : base(ptr)
        {

        }

        [Export("initWithCoder:")]
        public ProgressView(NSCoder nsCoder) : base(nsCoder)
        {

        }
    }
}
