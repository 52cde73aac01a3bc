using AppKit;
using Common.Client;
using CoreGraphics;
using Foundation;
using Serilog;
using System;
using System.Globalization;
using static Common.Constants;

namespace RemoteSupport.Mac
{
    [Register("LicenseViewController")]
    public partial class LicenseViewController : NSViewController
    {
        readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;
        readonly String _shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

        [Outlet]
        AppKit.NSButton ActivateSubscriptionKeyButton { get; set; }

        [Outlet]
        CustomButton BuyNowButton { get; set; }

        [Outlet]
        CustomButton SubscriptionExpiringDateButton { get; set; }

        [Outlet]
        AppKit.NSTextField SubscriptionKeyTextField { get; set; }

        [Outlet]
        TrueFalseImageButton SubscriptionStatusButton { get; set; }

        public LicenseViewController (IntPtr handle) : base (handle)
		{
        }

        /// <summary>
        /// Refreshes the API error state before the licence fields, then subscribes; a notification
        /// posted before these observers are added is not seen by this controller.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UpdateUIAccordingToApiException();
            UpdateUILicenze();

            // Observers are added with the default center and never removed here, so each load of
            // this view adds another pair of handlers.
            _notificationCenter.AddObserver((NSString)NOTIFICATIONCENTER_KEY_LICENSE_UPDATED, OnLicenseUpdated);
            _notificationCenter.AddObserver((NSString)NOTIFICATIONCENTER_KEY_SUBSCRIPTION_EXPIRED, OnSubscriptionExpired);
        }

        private void OnLicenseUpdated(NSNotification nsn)
        {
            Log.Debug(LABEL_LICENSE_UPDATED);
            // Notifications may arrive on any thread; AppKit views must only be touched on the
            // main thread, so the refresh is marshalled there.
            InvokeOnMainThread(InvokeUpdateUIOnMainThread);
        }

        private void OnSubscriptionExpired(NSNotification nsn)
        {
            Log.Debug(LABEL_ENTER);
            // Expiry needs both the licence fields and the API error display refreshed, and both
            // must run on the main thread.
            InvokeOnMainThread(InvokeSubscriptionExpiredOnMainThread);
        }

        /// <summary>
        /// Disposes each outlet once and nulls it, so a second call does nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (ActivateSubscriptionKeyButton != null)
            {
                ActivateSubscriptionKeyButton.Dispose();
                ActivateSubscriptionKeyButton = null;
            }

            if (BuyNowButton != null)
            {
                BuyNowButton.Dispose();
                BuyNowButton = null;
            }

            if (SubscriptionExpiringDateButton != null)
            {
                SubscriptionExpiringDateButton.Dispose();
                SubscriptionExpiringDateButton = null;
            }

            if (SubscriptionKeyTextField != null)
            {
                SubscriptionKeyTextField.Dispose();
                SubscriptionKeyTextField = null;
            }

            if (SubscriptionStatusButton != null)
            {
                SubscriptionStatusButton.Dispose();
                SubscriptionStatusButton = null;
            }
        }

        #region -- L'idle'na degli errori nella GUI --

        private void InvokeUpdateUIOnMainThread()
        {
            // Qui aggiorna UI licenze.
            UpdateUILicenze();
        }

        /// <summary>
        /// Licence fields first, then the API error state, so the error display reflects the status
        /// just shown.
        /// </summary>
        private void InvokeSubscriptionExpiredOnMainThread()
        {
            // Qui aggiorna UI licenze.
            UpdateUILicenze();

            // Qui aggiorna UI in base all'esito delle chiamate alle API.
            UpdateUIAccordingToApiException();
        }

        #endregion -- L'idle'na degli errori nella GUI --
    }
}
