using System;

using AppKit;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Split view registered for the viewer layout; its only change is the divider thickness.
    /// </summary>
    [Register ("ViewerSplitView")]
    public class ViewerSplitView : NSSplitView
    {
        #region Initializers
        // Called when created from unmanaged code
        public ViewerSplitView(IntPtr handle) : base (handle)
        {
            Initialize ();
        }

        // Called when created directly from a XIB file
        [Export ("initWithCoder:")]
        public ViewerSplitView(NSCoder coder) : base (coder)
        {
            Initialize ();
        }

        // Shared initialization code
        private void Initialize()
        {
            
        }
        #endregion

        /// <summary>
        /// Zero thickness hides the divider, so the panes sit flush with no visible gap.
        /// </summary>
        public override nfloat DividerThickness => 0;
    }
}
