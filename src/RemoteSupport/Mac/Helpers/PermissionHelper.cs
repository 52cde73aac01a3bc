/*
 * Tracks whether the app has screen recording, accessibility and full disk access permissions, and
 * opens the system prompt or settings page for each. The static constructor checks all three once,
 * and a timer checks them again every five seconds. Each property setter posts the shared
 * PermissionStatusChanged notification, with a key naming the permission, only when the value
 * changes. Listeners get updates without polling for themselves.
 */
using AppKit;
using Common.Client;
using Common.Client.Mac;
using Common.Client.Mac.Extensions;
using Foundation;
using Serilog;
using System;
using System.IO;
using System.Threading;

namespace RemoteSupport.Mac.Helpers
{
    public static class PermissionHelper
    {
        #region Fields
        private static NSNotificationCenter _notificationCenterDefault = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Set by the first call to OpenScreenRecordingPreference, so later calls open the settings
        /// page instead of repeating the system request.
        /// </summary>
        private static bool _screenRecordingWasOff = false;
        private static bool _screenRecordingStatusAllowed = false;
        private static bool _acessibilityStatusAllowed = false;
        private static bool _fullDiskAccessStatusAllowed = false;
        /// <summary>
        /// Held in a static field so the timer stays alive. Its callback runs on thread pool
        /// threads, so the setters and their notifications can run off the main thread.
        /// </summary>
        private static Timer s_timer;
        #endregion

        #region Properties
        public static bool ScreenRecordingStatusAllowed
        {
            get => _screenRecordingStatusAllowed;
            set
            {
                // The old and new values are compared before the assignment so that only a real
                // change posts a notification.
                bool statusChanged = _screenRecordingStatusAllowed != value;
                _screenRecordingStatusAllowed = value;
                if (statusChanged)
                {
                    _notificationCenterDefault.PostNotificationName(Strings.nsnotification_PermissionStatusChanged, new NSString(Strings.WebserviceKey_PresenterScreenRecordingOption));
                }
            }
        }
        public static bool AcessibilityStatusAllowed
        {
            get => _acessibilityStatusAllowed; set
            {
                bool statusChanged = _acessibilityStatusAllowed != value;
                _acessibilityStatusAllowed = value;
                if (statusChanged)
                {
                    _notificationCenterDefault.PostNotificationName(Strings.nsnotification_PermissionStatusChanged, new NSString(Strings.WebserviceKey_PresenterRemoteControlPermission));
                }
            }
        }

        public static bool FullDiskAccessStatusAllowed
        {
            get => _fullDiskAccessStatusAllowed; set
            {
                bool statusChanged = _fullDiskAccessStatusAllowed != value;
                _fullDiskAccessStatusAllowed = value;
                if (statusChanged)
                {
                    _notificationCenterDefault.PostNotificationName(Strings.nsnotification_PermissionStatusChanged, new NSString(Strings.WebserviceKey_PresenterFullAppFileAccessPermission));
                }
            }
        }
        #endregion

        static PermissionHelper()
        {
            ResetPermissionsStatusNative();
            // The first timer tick comes 5000 ms after type initialization, then every 5000 ms.
            s_timer = new Timer(state =>
            {
                ResetPermissionsStatusNative();
            }, null, 5000, 5000);
        }

        #region Methods
        private static bool CheckScreenRecordingPermissionStatus()
        {
            // Reports the current screen capture permission without showing a prompt.
            return NativeMethods.CGPreflightScreenCaptureAccess();
        }

        private static bool CheckAccesibilityPermissionStatus()
        {
            // Checks whether the process is trusted for accessibility without showing a prompt.
            return NativeMethods.AXIsProcessTrusted();
        }

        private static bool CheckFullDiskAccessPermissionStatus()
        {
            // Full disk access is inferred from whether a protected file can be read; a refused
            // or missing file counts as denied, and any other exception propagates.
            try
            {
                File.ReadAllText(Strings.SupportFilePath);
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
            {
                return false;
            }
            return true;
        }

        private static void ResetPermissionsStatusNative()
        {
            // Each assignment can post its own notification, so one check can send up to three.
            ScreenRecordingStatusAllowed = CheckScreenRecordingPermissionStatus();
            AcessibilityStatusAllowed = CheckAccesibilityPermissionStatus();
            FullDiskAccessStatusAllowed = CheckFullDiskAccessPermissionStatus();
        }

        public static void OpenFullDiskAccessPreference()
        {
            // Opens the full disk access settings page through the URL in url_apple_fda.
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(Strings.url_apple_fda));
        }

        public static void OpenAccessibilityPreference()
        {
            // The options map the prompt key to true, so the trust check also asks the system to
            // show its accessibility prompt.
            var optionsKeys = new NSObject[] { NSObject.FromObject(Strings.NsoptionKey_trusted_prompt) };
            var optionsVals = new NSObject[] { NSObject.FromObject(true) };
            NSDictionary options = NSDictionary.FromObjectsAndKeys(optionsVals, optionsKeys);

            NativeMethods.AXIsProcessTrustedWithOptions(options.Handle);
        }

        public static void OpenScreenRecordingPreference()
        {
            // The first call uses the system screen capture request; every later call opens the
            // settings page through the URL instead.
            if (_screenRecordingWasOff)
                NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(Strings.url_apple_recording));
            else
                NativeMethods.CGRequestScreenCaptureAccess();
            _screenRecordingWasOff = true;
        }
        #endregion
    }
}
