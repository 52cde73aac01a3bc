/*
 * Controls one viewer window. When the window loads, it sets the product name as the title and
 * installs a CustomWindowDelegate for later close callbacks. It then subscribes to the window's
 * own notification center for three requests: switching side panels, uploading files and showing
 * the UAC capture sheet. Info set on the controller is forwarded to the window, where the panel
 * switch reads its display name for the chat.
 */
using AppKit;
using Common.Client;
using Common.Client.Models;
using Foundation;
using Serilog;
using System;
using System.Linq;

namespace RemoteSupport.Mac
{
    [Register("ViewerWindowController")]
    public class ViewerWindowController : NSWindowController
    {
        private ConnectionInfo info;
        /// <summary>
        /// The value is always kept in the field but forwarded to Window.Info only when a window
        /// exists; otherwise an error is logged.
        /// </summary>
        public ConnectionInfo Info { get { return info; } set { info = value;  if (Window == null){ Log.Error("Tried to set Window.Info when Window is null"); return; }  Window.Info = info; } }

        public ViewerWindowController(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public ViewerWindowController(NSCoder coder) : base(coder)
        {
        }

        public ViewerWindowController() : base("ViewerWindow")
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            Window.Title = Product.Name;

            Window.Delegate = new CustomWindowDelegate();

            // Observers go on the per-window center, so requests posted for another viewer window
            // do not reach this controller.
            Window.ViewerNotificationCenter.AddObserver(new NSString(Strings.Chat.ChatControllerRequestSwitchPanelNotificationName), OnSwitchPanelRequested);
            Window.ViewerNotificationCenter.AddObserver(new NSString(Strings.UploadFileRequestedName), OnUploadFileRequested);
            // The UAC capture controller is instantiated fresh on each notification and presented
            // as a sheet on the content controller.
            Window.ViewerNotificationCenter.AddObserver(new NSString(Strings.CaptureUACButtonClickedName), notification =>
                ContentViewController.PresentViewControllerAsSheet((NSViewController)Storyboard.InstantiateControllerWithIdentifier("CaptureUACScreensViewController")));
        }

        /// <summary>
        /// Shows the upload window, which sends the chosen files and shows its progress.
        /// </summary>
        private void OnUploadFileRequested(NSNotification notification)
        {
            // The object must be an NSArray of NSUrl; each index from 0 to Count-1 is converted to
            // its file path, so two URLs give a two-path list for FileUploadManager.
            var urls = (NSArray)notification.Object;
            var progress = (ProgressViewController)Storyboard.InstantiateControllerWithIdentifier(nameof(ProgressViewController));
            progress.fileUploadManager = new FileUploadManager(Enumerable.Range(0, (int)urls.Count).Select(i => urls.GetItem<NSUrl>((nuint)i).Path).ToList());
            ContentViewController.PresentViewControllerAsSheet(progress);
        }

        /// <summary>
        /// Panels sit in containers named after them: the one asked for is shown, or hidden again
        /// when it is already shown, and the others are hidden.
        /// </summary>
        private void OnSwitchPanelRequested(NSNotification notification)
        {
            foreach (var child in ContentViewController.ChildViewControllers)
            {
                var panel = child.View.Superview;
                if (child is 놆.ChatViewController chat)
                {
                    // Each switch refreshes the chat's user name from the window's connection
                    // info, which gives null when no info is set.
                    chat.UserName = Window.Info?.DisplayName;
                }
                if (panel?.Identifier == Strings.Chat.ChatPanel || panel?.Identifier == Strings.InformationPanel)
                {
                    // Only the requested panel can end up visible, and only if it was hidden.
                    // Example: requesting chat while chat is hidden makes !Hidden false, so chat
                    // shows; requesting it again hides it; the information panel does not match,
                    // so it is hidden either way.
                    panel.Hidden = panel.Identifier != notification.Object?.ToString() || !panel.Hidden;
                }
            }
        }

        public new ViewerWindow Window
        {
            get { return (ViewerWindow)base.Window; }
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

        void cleanup()
        {
        }
    }
}
