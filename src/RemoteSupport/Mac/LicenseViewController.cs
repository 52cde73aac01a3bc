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
    public partial class LicenseViewController : NSViewController
    {
        readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;
        readonly String _shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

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
            // Expiry needs both the licence fields and the texts refreshed, and both must run on
            // the main thread.
            InvokeOnMainThread(InvokeSubscriptionExpiredOnMainThread);
        }

        #region -- L'idle'na degli errori nella GUI --

        private void InvokeUpdateUIOnMainThread()
        {
            // Qui aggiorna UI licenze.
            UpdateSubscriptionInfo();
        }

        /// <summary>
        /// Licence fields first, then the translated texts.
        /// </summary>
        private void InvokeSubscriptionExpiredOnMainThread()
        {
            // Qui aggiorna UI licenze.
            UpdateSubscriptionInfo();

            TranslateUI();
        }

        #endregion -- L'idle'na degli errori nella GUI --
    }
}
