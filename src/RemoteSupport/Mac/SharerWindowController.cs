/*
 * Controls the sharer window. When the window loads, the controller titles it with its own
 * formatted remote support id and moves it against the right screen edge, vertically centered in
 * the visible area. It also installs a CustomWindowDelegate whose close callback is supplied later
 * through UpdateShouldClose. Every construction path subscribes to "MyRSIdChanged", so the title
 * follows id changes.
 */
using AppKit;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using CoreGraphics;
using Foundation;
using Serilog;
using System;

namespace RemoteSupport.Mac
{
    [Register("SharerWindowController")]
    public class SharerWindowController : NSWindowController
    {
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        public SharerWindowController(IntPtr handle) : base(handle)
        {
            Log.Debug("SharerWindowController handle");
            initialize();
        }

        [Export("initWithCoder:")]
        public SharerWindowController(NSCoder coder) : base(coder)
        {
            Log.Debug("SharerWindowController coder");
            initialize();
        }

        public SharerWindowController() : base("SharerWindow")
        {
            Log.Debug("SharerWindowController String");
            initialize();
        }

        void initialize()
        {
            // All three constructors pass through here, so each instance subscribes once.
            notificationCenter.AddObserver(new NSString("MyRSIdChanged"), OnMyRemoteSupportIdChanged);
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        private void OnMyRemoteSupportIdChanged(NSNotification obj)
        {
            Log.Debug("Updating window controller from OnMyRemoteSupportIdChanged");
            InvokeOnMainThread(UpdateMyRemoteSupportId);
        }

        void UpdateMyRemoteSupportId()
        {
            // The placeholder is replaced either way: with the formatted id on success, with an
            // empty string on failure, so the literal placeholder does not stay in the title.
            if (FormattingHelper.TryFormatRemoteSupportId(SharerCredentials.MyRemoteSupportId, 0, out string? formattedID, out _))
            {
                Window.Title = Lang.Translate("RS_TITLE").Replace("${RS_REMOTE_SUPPORT_ID}", formattedID!);
            }
            else
            {
                Window.Title = Lang.Translate("RS_TITLE").Replace("${RS_REMOTE_SUPPORT_ID}", string.Empty);
            }
        }

        public new SharerWindow Window
        {
            get { return (SharerWindow)base.Window; }
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Log.Debug("Window did load");
            // The title is set before positioning, from whatever id is current at load time.
            UpdateMyRemoteSupportId();
            var screen = NSScreen.MainScreen;

            // X puts the window's right edge on the screen's right edge; Y is the top edge that
            // centers the window in the visible frame. Example: visible y 0, height 1000, window
            // height 400 gives a top of 700, so the window spans 300 to 700.
            CGPoint windowPoint = new CGPoint(
                screen.Frame.Width - Window.Frame.Width, // Position X : à droite
                screen.VisibleFrame.Y + (screen.VisibleFrame.Height + Window.Frame.Height) / 2
            );

            // Appliquer la position
            Window.SetFrameTopLeftPoint(windowPoint);

            // A fresh delegate with no callback, so closing is allowed until UpdateShouldClose
            // supplies one.
            Window.Delegate = new CustomWindowDelegate();
        }

        /// <summary>
        /// Swaps the close callback on the installed delegate; the call is ignored when there is no
        /// window or when the delegate is not a CustomWindowDelegate.
        /// </summary>
        public void UpdateShouldClose(CustomWindowDelegate.ShouldCloseDelegate del)
        {
            if (Window == null)
            {
                Log.Debug("[UpdateShouldClose] Invoked before Window was created");
                return;
            }
            var customWindowDelegate = Window.Delegate as CustomWindowDelegate;
            if (customWindowDelegate != null)
            {
                customWindowDelegate.ShouldCloseDel = del;
            }
        }
    }
}
