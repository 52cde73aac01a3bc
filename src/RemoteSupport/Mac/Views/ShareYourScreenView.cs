/*
 * A view registered with the Objective-C runtime by its class name. Both of its constructors call
 * Initialize, which does nothing.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Views
{
    [Register("ShareYourScreenView")]
    public class ShareYourScreenView : NSView
    {
        #region Constructors

        public ShareYourScreenView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        /// <summary>
        /// AppKit calls this initializer when it unarchives the view from a nib or storyboard.
        /// </summary>
        [Export("initWithCoder:")]
        public ShareYourScreenView(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        #endregion

        void Initialize()
        {
        }
    }
}
