/*
 * View controller for the forgot-password screen, creatable from a handle, from a coder, or
 * directly with the nib named in StringTable. ViewDidLoad runs UpdateView once and then subscribes
 * to the refresh notification, whose handler reruns UpdateView on the main thread. Dispose removes
 * that one observer.
 */
using System;
using AppKit;
using Foundation;
using RemoteSupport.Mac.Resources;
using Serilog;

namespace RemoteSupport.Mac
{
    [Register("ForgotPasswordViewController")]
    public partial class ForgotPasswordViewController : NSViewController
    {
        #region Contructors

        /// <summary>
        /// The default center is kept so the same instance that registered the observer also
        /// removes it.
        /// </summary>
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        /// <summary>
        /// Null until ViewDidLoad subscribes; Dispose uses it to tell whether a subscription
        /// exists.
        /// </summary>
        private NSObject refreshObserver;

        public ForgotPasswordViewController (IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ForgotPasswordViewController (NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public ForgotPasswordViewController () : base(StringTable.ForgotPasswordViewNibName(), NSBundle.MainBundle)
        {
            Initialize();
        }

        #endregion //Contructors

        #region Private Methods

        private void Initialize()
        {
            // Do initialization stuff here (Constructor)
        }

        #endregion //Private Methods

        #region Override Methods

        private void OnRefreshNotification(Foundation.NSNotification notification)
        {
            Log.Debug(StringTable.RefreshNotificationReceivedLog());
            // The notification may be posted off the main thread, and AppKit views must be updated
            // on it, so the call is queued there.
            InvokeOnMainThread(() => UpdateView());
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UpdateView();
            refreshObserver = notificationCenter.AddObserver((NSString) StringTable.RefreshNotificationName(), notification => OnRefreshNotification(notification));
        }

        /// <summary>
        /// The observer holds this controller, so it is removed when the controller is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When the view never loaded, no observer was added and removal is skipped;
            // base.Dispose still runs in every case.
            if (disposing && refreshObserver != null)
            {
                notificationCenter.RemoveObserver(refreshObserver);
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
