using System;

using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Registered so the layout file can create it; it adds nothing to NSView.
    /// </summary>
    [Register ("ProgressView")]
    public class ProgressView : NSView
    {
        #region Initializers
        // Called when created from unmanaged code
        public ProgressView(IntPtr handle) : base (handle)
        {
            Initialize ();
        }

        // Called when created directly from a XIB file
        [Export ("initWithCoder:")]
        public ProgressView(NSCoder coder) : base (coder)
        {
            Initialize ();
        }

        // Shared initialization code
        private void Initialize()
        {
            
        }
        #endregion
    }
}
