/*
 * Backs the screen-sharing page and exposes the ID and password fields. On an OfflineState
 * notification it waits for an optional delay, builds the share window controller from its
 * storyboard on the main thread and hands it to the app delegate. Initialization subscribes to
 * that notification and logs the position, size and scale of each attached screen. A separate
 * handler shows or hides a subtitle with an availability reason, acting only while the offline
 * flag is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using Common.Client.Delegates;
using Foundation;
using RemoteSupport.Mac.Constants;
using RemoteSupport.Mac.Views;
using Serilog;
using ShareYourScreenCentral = Common.Client.ShareYourScreen;

namespace RemoteSupport.Mac
{
    [Register("ShareYourScreenViewController")]
    public partial class ShareYourScreenViewController : NSViewController
    {
        private readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;
        private bool _offline;

        private ShareWindowController _shareWindowController;

        /// <summary>
        /// Dashes are removed, so a field showing 123-456-789 gives 123456789. A missing outlet or
        /// an empty field gives an empty string.
        /// </summary>
        public string SharerId => MyIdTextField == null || string.IsNullOrEmpty(MyIdTextField.StringValue)
            ? string.Empty
            : MyIdTextField.StringValue.Replace("-", "");

        public string SharerPassword
        {
            get => MyPasswordTextField == null || string.IsNullOrEmpty(MyPasswordTextField.StringValue)
                ? string.Empty
                : MyPasswordTextField.StringValue;
            // Writes are dropped while the outlet is not connected.
            set
            {
                if (MyPasswordTextField != null)
                {
                    MyPasswordTextField.StringValue = value;
                }
            }
        }

        public ShareYourScreenViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ShareYourScreenViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public ShareYourScreenViewController() : base(DesktopClientConstants.ShareYourScreenWindow, NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            _notificationCenter.AddObserver((NSString)MacNotificationConstants.OfflineState, OfflineStateChanged);
            for (var screenIndex = 0; screenIndex < NSScreen.Screens.Length; screenIndex++)
            {
                var s = NSScreen.Screens[screenIndex];
                Log.Debug($"Detected screen ({screenIndex}); Main={NSScreen.MainScreen.Equals(s)}; " +
                          $"X={s.Frame.Location.X}; Y={s.Frame.Location.Y}; " +
                          $"W={s.Frame.Width}; H={s.Frame.Height}; PPP={s.BackingScaleFactor}");
            }
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Passing null clears the first responder, so no field starts with keyboard focus.
            View.Window.MakeFirstResponder(null);
        }

        public void OfflineStateChanged(NSNotification notification)
        {
            if (_offline)
            {
                return;
            }

            Log.Debug("************* Received OfflineState changed to FALSE *************");

            var delay = 0;

            // Only a positive NSNumber object sets the delay in milliseconds. Zero, a negative
            // value or any other object means no wait.
            if (notification.Object is NSNumber number && (int) number > 0)
            {
                delay = (int) number;
            }

            // The wait runs on a pool thread so the main thread is not blocked. With an object of
            // 1500, the page is set up about 1.5 seconds later, back on the main thread.
            Task.Run(() =>
            {
                if (delay > 0)
                {
                    Log.Debug("Received OfflineState changed to FALSE delaying thread... " + delay + " ms...!");
                    Thread.Sleep(delay);
                }
                InvokeOnMainThread(SetupShareYourScreenPage);
            });
        }

        private void SetupShareYourScreenPage()
        {
            Log.Debug("Setting up ShareYourScreen page...");
            var storyboard = NSStoryboard.FromName(DesktopClientConstants.ShareWindow, null);
            // The as-cast yields null if the storyboard's initial controller is of another type.
            // Each call replaces the previous controller in both this field and the app delegate.
            _shareWindowController = storyboard.InstantiateInitialController() as ShareWindowController;

            if (NSApplication.SharedApplication.Delegate is AppDelegate appDelegate)
            {
                appDelegate.sharerWindowController = _shareWindowController;
            }
        }

        private void MainThreadSwitch(NSNotification notification)
        {
            Log.Debug(DesktopClientConstants.DebugThreadSwitch);
            InvokeOnMainThread(CheckShareYourScreenAvailability);
        }

        private void AvailabilityReasonNotification(NSNotification notification)
        {
            if (!_offline)
            {
                return;
            }

            if (notification.Object == null)
            {
                Log.Error(DesktopClientConstants.DebugNoNotificationObject);
                return;
            }

            // The object must be an NSString or the cast throws. An empty reason hides the
            // subtitle instead of showing a blank line.
            var availabilityReason = ((NSString)notification.Object).ToString();
            if (string.IsNullOrEmpty(availabilityReason))
            {
                SubtitleLabel.Hidden = true;
                return;
            }

            SubtitleLabel.StringValue = availabilityReason;
            SubtitleLabel.Hidden = false;
        }

        public new ShareYourScreenView View => (ShareYourScreenView)base.View;
    }
}
