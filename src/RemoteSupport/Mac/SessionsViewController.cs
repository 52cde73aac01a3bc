/*
 * Loads a storyboard view controller and exposes its root view typed as SessionsView; the
 * initializer hook does nothing.
 */
using System;
using Common.Client;
using Foundation;
using AppKit;
using RemoteSupport.Mac.Views;

namespace RemoteSupport.Mac
{
    [Register("SessionsViewController")]
    public partial class SessionsViewController : NSViewController
    {
        public SessionsViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public SessionsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }


        private void Initialize()
        {

        }

        /// <summary>
        /// Throws InvalidCastException if the loaded root view is not a SessionsView.
        /// </summary>
        public new SessionsView View => (SessionsView)base.View;
    }
}
