/*
 * Controls the main window, whose behavior depends on AppDelegate.isLaunchFinished as copied in
 * WindowDidLoad. Before launch finishes it installs a close delegate that can quit the app,
 * rebroadcasts window moves, and keeps a title-bar button that opens the permissions page and
 * hides once screen recording and accessibility are both allowed. After launch it instead sets a
 * preview title and follows preview id changes. Notification handlers move to the main thread
 * before touching controls.
 */
using AppKit;
using Common.Client;
using Common.Client.Helpers;
using RemoteSupport.Mac.Components;
using RemoteSupport.Mac.Helpers;
using CoreGraphics;
using Foundation;
using Serilog;
using System;
using Common.Client.Mac.Helpers;
using Common.Client.Mac.Extensions;

namespace RemoteSupport.Mac
{
    [Register("MainWindowController")]
    public class MainWindowController : NSWindowController
    {
        /// <summary>
        /// Computed once when the class is first used and shared by all instances; passed to
        /// UserClient along with the main screen size.
        /// </summary>
        public static readonly string HashedFingerprint = new FingerprintHelperMac().Get(true);

        private ColoredTextButton? nagOSButton;
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        /// <summary>
        /// False until WindowDidLoad copies AppDelegate.isLaunchFinished; most handlers below check
        /// it.
        /// </summary>
        private bool isLaunchFinished = false;

        public MainWindowController(IntPtr handle) : base(handle)
        {
            initialize();
        }

        [Export("initWithCoder:")]
        public MainWindowController(NSCoder coder) : base(coder)
        {
            initialize();
        }

        public MainWindowController() : base("MainWindow")
        {
            initialize();
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        void initialize()
        {
            if (isLaunchFinished)
            {
                return;
            }
            // Screen width and height are truncated to whole points, for example 1440.0 by 900.0
            // becomes 1440 by 900.
            UserClient.InitializeComputerAndUserInfo(HashedFingerprint, (int)NSScreen.MainScreen.Frame.Width, (int)NSScreen.MainScreen.Frame.Height);
        }

        public void UpdatePreviewDisplay()
        {
            // The title is the translated RS_TITLE text, " - ", then the product name.
            Window.Title = Common.Client.Lang.Translate("RS_TITLE") + " - " + Product.Name;
        }

        void DidMove(NSNotification notification)
        {
            if (!isLaunchFinished)
            {
                // The window frame is boxed as an NSValue so observers can follow where the window
                // moved.
                notificationCenter.PostNotificationName(new NSString("MainWindow.DidMove"), NSValue.FromCGRect(Window.Frame));
            }
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            // Passing the window as the object limits this observer to moves of this window only.
            NSNotificationCenter.DefaultCenter.AddObserver(NSWindow.DidMoveNotification, DidMove, Window);
            Window.Title = Product.Name;
            var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
            if (appDelegate != null)
            {
                // The flag must be copied before the branches below, since each of them depends on
                // it.
                isLaunchFinished = appDelegate.isLaunchFinished;
            }

            if (!isLaunchFinished)
            {
                // Only this mode replaces the delegate, so that closing the main window goes
                // through OnMainWindowClosing.
                var windowDelegate = new CustomWindowDelegate();
                windowDelegate.ShouldCloseDel = new CustomWindowDelegate.ShouldCloseDelegate(OnMainWindowClosing);
                this.Window.Delegate = windowDelegate;
            }

            // The close button's superview serves as the title bar, so the added button sits
            // beside the standard window buttons.
            NSButton? button = this.Window.StandardWindowButton(NSWindowButton.CloseButton);
            NSView? titleBarView = button.Superview;

            nagOSButton = new ColoredTextButton
            {
                Bordered = false,
                Title = "  " + Common.Client.Lang.Translate("RS_SHOW_PERMISSIONS_PAGE"),
                Image = AppKit.NSImage.ImageNamed("TakeControl")!.ApplyColor(ViewerSideMenuButton.MelvoVoOrange),
                TextColor = NSColor.Red,
                ContentTintColor = NSColor.Red,
                BackgroundHoverEffect = true,
                ImageScaling = NSImageScale.ProportionallyDown,
                ImagePosition = NSCellImagePosition.ImageLeft,
                Alignment = NSTextAlignment.Left
            };

            if (!isLaunchFinished)
                nagOSButton.Action = new ObjCRuntime.Selector("DisplayPermissionsPage:");
            // The button sits 80 points in from the title bar's left edge, is 170 wide and is
            // inset 3 points top and bottom; a 28-point bar gives a 22-point-high button.
            nagOSButton.Frame = new CGRect(titleBarView.Bounds.X + 80, titleBarView.Bounds.Y + 3, 170, titleBarView.Bounds.Height - 6);
            titleBarView.AddSubview(nagOSButton);
            // Hidden only when both permissions are granted; if either is missing the button
            // shows.
            nagOSButton.Hidden = PermissionHelper.ScreenRecordingStatusAllowed && PermissionHelper.AcessibilityStatusAllowed;
            notificationCenter.AddObserver(new NSString("MyRSIdChanged"), OnMyRemoteSupportIdChanged);
            notificationCenter.AddObserver(new NSString("PreviewRSIdChanged"), OnPreviewRemoteSupportIdChanged);
            if (!isLaunchFinished)
            {
                //Monitors permissions updates
                notificationCenter.AddObserver(new NSString("UpdatePermissions"), OnUpdatePermissions);
            }
            else
            {
                UpdatePreviewDisplay();
            }
        }

        /// <summary>
        /// Before launch finishes, the sharer window's close callback decides, if there is one;
        /// otherwise closing is allowed. A true result terminates the whole app. Example: the
        /// callback returns false, so Terminate is not called and the window stays open.
        /// </summary>
        private bool OnMainWindowClosing()
        {
            if (isLaunchFinished)
                return true;

            //on quitte si tout va bien
            bool ok = true;
            var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
            if (appDelegate != null && appDelegate.sharerWindowController != null)
            {
                var customWindowDelegate = appDelegate.sharerWindowController.Window.Delegate as CustomWindowDelegate;
                if (customWindowDelegate != null && customWindowDelegate.ShouldCloseDel != null)
                {
                    ok = customWindowDelegate.ShouldCloseDel();
                }
            }
            if (ok)
            {
                NSApplication.SharedApplication.Terminate(null);
            }
            return ok;
        }

        void OnMyRemoteSupportIdChanged(NSNotification obj)
        {
            Log.Debug("Updating window controller from OnMyRemoteSupportIdChanged");
            // Notifications are delivered on the posting thread, so the label update is marshalled
            // to the main thread.
            InvokeOnMainThread(UpdateMyRemoteSupportId);
        }

        void UpdateMyRemoteSupportId()
        {

            // Reapplies the translated label with the same two-space prefix used at creation.
            nagOSButton.Title = "  " + Common.Client.Lang.Translate("RS_SHOW_PERMISSIONS_PAGE");
        }

        // Propriété pour accéder à la fenêtre personnalisée
        public new MainWindow Window
        {
            // Requires the storyboard window to be a MainWindow; any other class makes this cast
            // throw.
            get { return (MainWindow)base.Window; }
        }


        /// <summary>
        /// Preview mode only: the notification object is read as an NSString and appended after the
        /// translated RS_TITLE; a null object is logged and the title is left unchanged.
        /// </summary>
        void OnPreviewRemoteSupportIdChanged(NSNotification obj)
        {
            if (!isLaunchFinished)
                return;
            if (obj.Object == null)
            {
                Log.Error("str doesn't exist");
                return;
            }
            string str = ((NSString)obj.Object).ToString();
            Window.Title = Common.Client.Lang.Translate("RS_TITLE") + " - " + str;
        }

        /// <summary>
        /// Opens the permissions page through the content controller's segue; does nothing after
        /// launch finishes or when the content controller is not a MainViewController.
        /// </summary>
        [Export("DisplayPermissionsPage:")]
        public void DisplayPermissionsPage(NSButton sender)
        {
            if (isLaunchFinished)
                return;
            Log.Debug("Displaying permissions page...");
            var mainViewController = ContentViewController as MainViewController;
            if (mainViewController != null)
            {
                mainViewController.PerformSegue("DisplayPermissionsPage", this);
            }
        }

        void OnUpdatePermissions(NSNotification obj)
        {
            if (isLaunchFinished)
                return;
            Log.Debug("Updating permissions button from OnUpdatePermissions");
            // Moved to the main thread for the same reason as the id update above.
            InvokeOnMainThread(UpdatePermissionsButton);
        }

        void UpdatePermissionsButton()
        {
            // Same rule as at creation: hidden only when both permissions are granted.
            nagOSButton.Hidden = PermissionHelper.ScreenRecordingStatusAllowed && PermissionHelper.AcessibilityStatusAllowed;
        }
    }
}
