using System;

using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Registered stack view holding the side menu buttons; no behaviour is added.
    /// </summary>
    [Register ("ViewerSideMenuView")]
    public class ViewerSideMenuView : NSStackView
    {
        #region Initializers
        // Called when created from unmanaged code
        public ViewerSideMenuView(IntPtr handle) : base (handle)
        {
            Initialize ();
        }

        // Called when created directly from a XIB file
        [Export ("initWithCoder:")]
        public ViewerSideMenuView(NSCoder coder) : base (coder)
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
