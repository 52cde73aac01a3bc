/*
 * View controller for editing the user's details, constructible from a native handle, from a coder
 * when unarchived, or directly with the nib named in StringTable. ViewDidLoad first calls
 * UpdateView and LoadUserInformation, then subscribes to two notifications on the default center:
 * a refresh notification reruns UpdateView, and a user-updated notification reruns
 * LoadUserInformation, each on the main thread. Dispose removes both observers.
 */
using System;
using AppKit;
using Foundation;
using RemoteSupport.Mac.Resources;
using Serilog;

namespace RemoteSupport.Mac
{
    [Register("EditYourInformationViewController")]
    public partial class EditYourInformationViewController : NSViewController
    {
        #region Constructors

        /// <summary>
        /// The same default center instance is used both to add and to remove the observers, which
        /// RemoveObserver needs.
        /// </summary>
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        /// <summary>
        /// Tokens returned by AddObserver; both stay null until ViewDidLoad runs and are what
        /// Dispose hands back to remove the subscriptions.
        /// </summary>
        private NSObject refreshObserver, userUpdatedObserver;

        public EditYourInformationViewController (IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public EditYourInformationViewController (NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public EditYourInformationViewController () : base(StringTable.EditYourInformationViewNibName(), NSBundle.MainBundle)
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
            // Notifications can arrive on any thread, and AppKit views must be changed on the main
            // thread, so the update is queued there.
            InvokeOnMainThread(() => UpdateView());
        }

        private void OnUserUpdatedNotification(Foundation.NSNotification notification)
        {
            Log.Debug(StringTable.UserUpdatedNotificationReceivedLog());
            InvokeOnMainThread(() => LoadUserInformation());
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UpdateView();
            LoadUserInformation();

            // Both subscriptions are made after the first UpdateView and LoadUserInformation, so
            // those initial calls come from ViewDidLoad, not from a notification.
            refreshObserver = notificationCenter.AddObserver((NSString) StringTable.RefreshNotificationName(), notification => OnRefreshNotification(notification));
            userUpdatedObserver = notificationCenter.AddObserver((NSString) StringTable.UserUpdatedNotificationName(), notification => OnUserUpdatedNotification(notification));
        }

        /// <summary>
        /// The observers hold this controller, so they are removed when it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Both observers are assigned together in ViewDidLoad, so a null refreshObserver means
            // the view never loaded and neither needs removing.
            if (disposing && refreshObserver != null)
            {
                notificationCenter.RemoveObserver(refreshObserver);
                notificationCenter.RemoveObserver(userUpdatedObserver);
            }
            base.Dispose(disposing);
        }

        #endregion //Override Methods
    }
}
