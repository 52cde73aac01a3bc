/*
 * Tracks three macOS permissions (screen recording, accessibility and full disk access) as cached
 * flags. The flags are polled synchronously when the class is first used and then every five
 * seconds by a timer. Each property setter compares the new value with the cached one and posts a
 * notification through the default center only when it changes, so observers hear transitions
 * rather than every poll. Timer polls run on thread-pool threads, so those notifications are
 * posted from there.
 */
using System;
using System.IO;
using System.Threading;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    public static partial class PermissionsManager
    {
        private static readonly NSNotificationCenter notificationCenter;
        private static bool refreshPending;
        private static bool screenRecordingAllowed;
        private static bool accessibilityAllowed;
        private static bool fullDiskAccessAllowed;
        /// <summary>
        /// Kept in a static field so the timer stays referenced; a System.Threading.Timer with no
        /// live reference can be collected and stop firing.
        /// </summary>
        private static Timer refreshTimer;

        public static bool ScreenRecordingStatusAllowed
        {
            get => screenRecordingAllowed;
            set
            {
                // The comparison happens before the write. Because the constructor seeds false, a
                // first poll that finds a permission denied posts nothing, while one that finds it
                // granted posts once.
                var changed = screenRecordingAllowed != value;
                screenRecordingAllowed = value;
                if (changed)
                    notificationCenter.PostNotificationName(a.bn.뇎(), new NSString(a.bn.놙놷()));
            }
        }

        public static bool AcessibilityStatusAllowed
        {
            get => accessibilityAllowed;
            set
            {
                var changed = accessibilityAllowed != value;
                accessibilityAllowed = value;
                if (changed)
                    notificationCenter.PostNotificationName(a.bn.뇎(), new NSString(a.bn.놙놢()));
            }
        }

        public static bool FullDiskAccessStatusAllowed
        {
            get => fullDiskAccessAllowed;
            set
            {
                var changed = fullDiskAccessAllowed != value;
                fullDiskAccessAllowed = value;
                if (changed)
                    notificationCenter.PostNotificationName(a.bn.뇎(), new NSString(a.bn.놙뇩()));
            }
        }

        static PermissionsManager()
        {
            notificationCenter = NSNotificationCenter.DefaultCenter;
            refreshPending = false;

            screenRecordingAllowed = false;
            accessibilityAllowed = false;
            fullDiskAccessAllowed = false;
            RefreshStatus();

            // A due time and period of 5000 ms: the first timer poll comes five seconds after the
            // synchronous refresh above, then one every five seconds.
            refreshTimer = new Timer(state => RefreshStatus(), null, 5000, 5000);
        }

        /// <summary>
        /// Full disk access is inferred from whether a protected file can be read. A refused or
        /// missing file, or any other I/O error, means denied; any other exception propagates.
        /// </summary>
        private static bool HasFullDiskAccess()
        {
            try
            {
                // The contents are discarded; only whether the read succeeds matters.
                var allFilesInHome = File.ReadAllText(a.bn.놙뇜());
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
            {
                return false;
            }

            return true;
        }

        private static void RefreshStatus()
        {
            ScreenRecordingStatusAllowed = CheckScreenRecordingPermissionStatus();
            AcessibilityStatusAllowed = CheckAccessibilityPermissionStatus();
            FullDiskAccessStatusAllowed = HasFullDiskAccess();
        }

        public static void OpenPrivacySettings()
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new Foundation.NSUrl(a.bn.놙뇉()));
        }
    }
}
