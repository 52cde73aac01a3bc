/*
 * Keeps an account tab view in step with notifications. An OtherPage notification carries a string
 * that is matched against tab item identifiers to pick the visible tab. An Offline notification
 * re-runs the page selection on the main thread. The offline flag is read once from the app
 * delegate during initialization, and while it is set both handlers do nothing.
 */
using System;
using Foundation;
using ObjCRuntime;
using AppKit;
using RemoteSupport.Mac.Constants;
using Serilog;

namespace RemoteSupport.Mac
{
    [Register("AccountTabViewController")]
    public partial class AccountTabViewController : NSTabViewController
    {
        private readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;
        private bool _offline;

        public AccountTabViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AccountTabViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public AccountTabViewController() : base(DesktopClientConstants.AccountWindow, NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            _notificationCenter.AddObserver((NSString)MacNotificationConstants.OtherPage, OtherPageRequested);

            var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
            if (appDelegate != null)
            {
                // Read only once, here. If the delegate is not an AppDelegate the flag stays false
                // and the handlers stay active.
                _offline = appDelegate.IsGuiOffline;
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Starts from the first tab, so the selection is defined even when no identifier
            // matches below.
            TabView.SelectAt(0);
            OtherPageRequested();
            _notificationCenter.AddObserver((NSString)MacNotificationConstants.Offline, MainThreadSwitch);
        }

        private void MainThreadSwitch(NSNotification notification)
        {
            if (_offline)
            {
                return;
            }

            Log.Debug(DesktopClientConstants.DebugThreadSwitch);
            // Notifications are delivered on the posting thread, so the tab change is queued to
            // the main thread.
            InvokeOnMainThread(OtherPageRequested);
        }

        private void OtherPageRequested(NSNotification notification)
        {
            if (_offline)
            {
                return;
            }

            Log.Debug(DesktopClientConstants.DebugPageNotification);
            if (notification.Object == null)
            {
                Log.Error(DesktopClientConstants.DebugNoNotificationObject);
                return;
            }

            var value = ((NSString)notification.Object).ToString();

            // Linear search where the first tab whose identifier equals the string wins. For
            // example, a string equal to the third item's identifier selects index 2. With no
            // match the current tab stays. Identifiers must be NSStrings or the cast throws.
            for (var i = 0; i < TabViewItems.Length; i++)
            {
                var tabViewItem = TabViewItems[i];
                if (((NSString)tabViewItem.Identifier).ToString().Equals(value))
                {
                    TabView.SelectAt(i);
                    return;
                }
            }
        }
    }
}
