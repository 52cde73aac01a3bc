/*
 * Split view registered for the nib whose only change from NSSplitView is reporting a divider
 * thickness of zero.
 */
using AppKit;
using Foundation;
using System;

namespace RemoteSupport
{
    [Register("ViewerSplitView")]
    public class ViewerSplitView : NSSplitView
    {

        public ViewerSplitView(IntPtr ptr) : base(ptr)
        { }

        [Export("initWithCoder:")]
        public ViewerSplitView(NSCoder nsCoder) : base(nsCoder) { }

        /// <summary>
        /// Zero thickness makes adjacent panes touch, leaving no visible divider between them.
        /// </summary>
        public override nfloat DividerThickness => 0f;
    }
}
