/*
 * Runs the screen-sharing panel: it shows this computer's support ID and a password, keeps the
 * password in SharerCredentials, and opens the sharer window from the StartSharer storyboard.
 * Construction registers a start-sharer observer and logs screen geometry. ViewDidLoad then
 * translates labels, subscribes to language, colour, password-length and subtitle notifications,
 * blocks until computer info arrives, and fills both fields. The hasLaunched flag, copied from
 * AppDelegate during ViewDidLoad, decides whether the password is regenerated read-only, whether
 * the change handlers act, and whether the sharer window opens. The resulting sharer window
 * controller is stored both here and on AppDelegate.
 */
using System;
using System.Threading.Tasks;
using AppKit;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Mac.Helpers;
using Common.Client.Mac.Extensions;
using Foundation;
using RemoteSupport.Mac.Helpers;
using RemoteSupport.Mac.Views;
using Serilog;

namespace RemoteSupport.Mac.Controllers
{
    public partial class ShareYourScreenViewController : NSViewController
    {
        public ShareYourScreenViewController(IntPtr handle) : base(handle)
        {
            // Every construction path runs Initialize, so the start-sharer observer is registered
            // whether the controller comes from a storyboard, a native handle or code.
            Initialize();
        }

        [Export("initWithCoder:")]
        public ShareYourScreenViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public ShareYourScreenViewController() : base(nameof(ShareYourScreenViewController), NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Reads back the displayed ID with all spaces removed, so a display grouped with spaces
        /// yields the bare ID; empty when the outlet is not connected or the field is blank.
        /// </summary>
        public string SharerId {
            get {
                if (MyIdTextField != null && !string.IsNullOrEmpty(MyIdTextField.StringValue))
                {
                    return MyIdTextField.StringValue.Replace(" ", string.Empty);
                }
                else
                {
                    return string.Empty;
                }
            }
            set {
                if (MyIdTextField != null)
                {
                    // A successfully formatted ID is shown as formatted; otherwise the raw value
                    // is shown; with no outlet the assignment is silently dropped.
                    if (FormattingHelper.TryFormatRemoteSupportId(value, 0, out string f, out _))
                    {
                        MyIdTextField.StringValue = f;
                        return;
                    }
                    MyIdTextField.StringValue = value;
                }
            }
        }

        public string SharerPassword {
            get {
                if (MyPasswordTextField != null && !string.IsNullOrEmpty(MyPasswordTextField.StringValue))
                {
                    return MyPasswordTextField.StringValue;
                }
                else
                {
                    return string.Empty;
                }
            }
            set {
                if (MyPasswordTextField != null)
                {
                    MyPasswordTextField.StringValue = value;
                }
            }
        }

        private readonly NSNotificationCenter NotificationCenter = NSNotificationCenter.DefaultCenter;

        private void Initialize()
        {
            // This observer exists before ViewDidLoad copies hasLaunched, so a notification
            // arriving earlier sees the default false and proceeds.
            NotificationCenter.AddObserver(new NSString(Constants.startSharerNotification), HandleStartSharerNotification);

            // Logs each screen's origin, size, backing scale and whether it is the main screen.
            for (int i = 0; i < NSScreen.Screens.Length; i++)
            {
                NSScreen screen = NSScreen.Screens[i];
                Log.Debug(string.Format("Screen {0}: main={1}, x={2}, y={3}, width={4}, height={5}, scale={6}",
                    i,
                    NSScreen.MainScreen.Equals(screen),
                    screen.Frame.Location.X,
                    screen.Frame.Location.Y,
                    screen.Frame.Width,
                    screen.Frame.Height,
                    screen.BackingScaleFactor));
            }
        }

        #region -- Actions --

        partial void CopyAccessDetailsButtonClicked(NSObject sender)
        {
            // Uses the displayed, formatted ID and the translated password label, giving one line
            // of the form "ID label ID | password label password".
            var str = Lang.Translate("general", "my_id_colon")
                + " " + MyIdTextField.StringValue
                + " | " + MyPasswordLabel.StringValue 
                + " " + MyPasswordTextField.StringValue;

            var pasteboard = NSPasteboard.GeneralPasteboard;
            pasteboard.ClearContents();
            pasteboard.WriteObjects(new INSPasteboardWriting[] { new NSString(str) });

            // Swaps in the "copied" icon tinted with the main colour; the dispatch below restores
            // the normal icon after 2,000,000,000 ns, i.e. 2 seconds.
            CopyAccessDetailsButton.Image = NSImage.ImageNamed("Copied_access_button_icon")
                .ApplyColor(ArgbColor.MainColor);

            CoreFoundation.DispatchQueue.MainQueue.DispatchAfter(
                new CoreFoundation.DispatchTime(
                    CoreFoundation.DispatchTime.Now, 2_000_000_000L),
                () => HideCheckmarkOnCopyButton());
        }

        partial void RegeneratePasswordButtonClicked(NSObject sender)
        {
            // Outside launched mode the new password is pushed to SharerCredentials through the
            // same path as typing; in launched mode only the field changes.
            MyPasswordTextField.StringValue = Password.Generate(SharerCredentials.PasswordLength);
            if (!hasLaunched)
            {
                PasswordTextField_OnKeyUpCallback();
            }
        }

        #endregion

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            if (NSApplication.SharedApplication.Delegate is AppDelegate appDelegate)
            {
                // hasLaunched is read only here; it stays false when the delegate is not an
                // AppDelegate.
                hasLaunched = appDelegate.isLaunchFinished;
            }

            TranslateLabels();

            NotificationCenter.AddObserver(new NSString(Constants.languageChangedNotification), LanguageDidChangeNotificationHandler);
            NotificationCenter.AddObserver(new NSString(Constants.mainColorChangedNotification), MainColorDidChangeNotificationHandler);
            NotificationCenter.AddObserver(new NSString(Constants.generatedPasswordLengthChangedNotification), GeneratedPasswordLengthDidChangeNotificationHandler);
            NotificationCenter.AddObserver(new NSString(Constants.customSubtitleChangedNotification), CustomSubtitleDidChangeNotificationHandler);

            // Every key-up copies the field text into SharerCredentials.MyPassword.
            MyPasswordTextField.KeyUpCallback = PasswordTextField_OnKeyUpCallback;

            if (ArgbColor.MainColor != null)
            {
                ShareYourScreenLabel.TextColor = ColorHelper.ConvertToNSColor(ArgbColor.MainColor);
            }

            Log.Debug("Getting computer info...");
            // Waits with a limit of 10 (unit defined by UserClient); on timeout the exception
            // aborts the view load.
            if (!UserClient.WaitForCurrentComputerInfo(10))
            {
                throw new ApplicationException("RemoteSupport ID assigning to SharedScreen failed (timeout reached)");
            }

            // The ID is stored through the property and read back, so SharerCredentials receives
            // the space-stripped form of what the field shows, or empty if the outlet is missing.
            SharerId = UserClient.currentComputerInfo.RemoteSupportId;
            SharerCredentials.MyRemoteSupportId = SharerId;

            SharerPassword = SharerCredentials.MyPassword;

            // Launched mode replaces the stored password with a fresh read-only one and skips both
            // the subtitle setup and the sharer window.
            if (hasLaunched)
            {
                RegeneratePassword();
                return;
            }

            CustomizationInfo customization = CustomizationHelper.Info;
            // The subtitle appears only when customization exists, is not full mode and has a
            // non-empty subtitle.
            if (customization != null && !customization.FullMode && !string.IsNullOrEmpty(customization.Subtitle))
            {
                SubtitleLabel.Hidden = false;
                SubtitleLabel.StringValue = customization.Subtitle;
            }
            InvokeSharerWindow();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Clearing the first responder leaves no field focused when the panel appears.
            View.Window.MakeFirstResponder(null);
        }

        public void HandleStartSharerNotification(NSNotification notification)
        {
            // Once launched, start-sharer requests are ignored, so this never creates a second
            // sharer window.
            if (hasLaunched)
            {
                return;
            }

            Log.Debug("Got StartSharer notification");
            var mseconds = 0;
            // An optional NSNumber carries a delay in milliseconds; a missing, non-number or
            // non-positive object means no delay.
            if (notification.Object is NSNumber t && (int)t > 0)
            {
                mseconds = (int)t;
            }
            // The sleep runs on a pool thread so the UI is not blocked, and the window is then
            // created back on the main thread.
            Task.Run(() =>
            {
                if (mseconds > 0)
                {
                    Log.Debug("Sleep " + mseconds + " ms before invoke of sharer window");
                    System.Threading.Thread.Sleep(mseconds);
                }
                InvokeOnMainThread(InvokeSharerWindow);
            });
        }

        #region -- Notification handlers --

        private void LanguageDidChangeNotificationHandler(NSNotification notification)
        {
            Log.Debug($"LanguageDidChangeNotification called");
            // Labels are updated on the main thread because the notification may be posted from
            // another thread.
            InvokeOnMainThread(TranslateLabels);
        }

        private void GeneratedPasswordLengthDidChangeNotificationHandler(NSNotification notification)
        {
            // The length, colour and subtitle handlers act only in launched mode.
            if (!hasLaunched)
            {
                return;
            }

            if (notification.Object == null)
            {
                Log.Error(Constants.nullParameterError);
                return;
            }

            // The object must be an NSNumber; another type makes the cast throw.
            int passwordLength = ((NSNumber)notification.Object).Int32Value;
            MyPasswordTextField.StringValue = Password.Generate(passwordLength);
        }

        private void MainColorDidChangeNotificationHandler(NSNotification notification)
        {
            if (!hasLaunched)
            {
                return;
            }

            if (notification.Object == null)
            {
                Log.Error(Constants.nullParameterError);
                return;
            }

            NSColor color = (NSColor)notification.Object;
            ArgbColor argbColor = ColorHelper.ConvertToArgbColor(color);
            ShareYourScreenLabel.TextColor = color;
            // Re-tints whatever icon is current, so a pending "copied" icon also changes colour
            // until the timed reset applies the main colour again.
            CopyAccessDetailsButton.Image = CopyAccessDetailsButton.Image.ApplyColor(argbColor);
            CopyAccessDetailsButton.TextColor = CopyAccessDetailsButton.ContentTintColor = color;
        }

        private void CustomSubtitleDidChangeNotificationHandler(NSNotification notification)
        {
            if (!hasLaunched)
            {
                return;
            }

            if (notification.Object == null)
            {
                Log.Error(Constants.nullParameterError);
                return;
            }

            // An empty string hides the subtitle instead of showing a blank label.
            string customSubtitle = ((NSString)notification.Object).ToString();

            if (string.IsNullOrEmpty(customSubtitle))
            {
                SubtitleLabel.Hidden = true;
                return;
            }

            SubtitleLabel.StringValue = customSubtitle;
            SubtitleLabel.Hidden = false;
        }

        #endregion

        private void TranslateLabels()
        {
            MyIdLabel.StringValue = Lang.Translate("general", "my_id_colon");
            MyPasswordLabel.StringValue = Lang.Translate("general", "my_password_colon");
            ShareYourScreenLabel.StringValue = Lang.Translate("general", "share_your_screen");
            CopyAccessDetailsButton.Title = Lang.Translate("general", "copy_access_details");
        }

        private void PasswordTextField_OnKeyUpCallback()
        {
            SharerCredentials.MyPassword = SharerPassword;
        }

        private void HideCheckmarkOnCopyButton()
        {
            CopyAccessDetailsButton.Image = NSImage.ImageNamed("Copy_access_button_icon")
                .ApplyColor(ArgbColor.MainColor);
        }

        /// <summary>
        /// False until ViewDidLoad copies AppDelegate's launch state.
        /// </summary>
        private bool hasLaunched;
        private SharerWindowController sharerWindowController;

        /// <summary>
        /// Hides the base View with a cast that throws if the loaded view is not a
        /// ShareYourScreenView.
        /// </summary>
        public new ShareYourScreenView View {
            get { return (ShareYourScreenView)base.View; }
        }

        internal void RegeneratePassword()
        {
            // Called from ViewDidLoad in launched mode; making the field non-editable keeps the
            // user from typing over the generated password.
            MyPasswordTextField.Editable = false;
            MyPasswordTextField.StringValue = Password.Generate(SharerCredentials.PasswordLength);
        }

        private void InvokeSharerWindow()
        {
            Log.Debug("Invoking StartSharerStoryboard's initial controller.");
            var storyboard = NSStoryboard.FromName("StartSharer", null);
            // Each call creates a new controller and replaces the previous reference; the as-cast
            // yields null if the storyboard's initial controller is another type, and AppDelegate
            // receives that same value.
            sharerWindowController = storyboard.InstantiateInitialController() as SharerWindowController;
            if (NSApplication.SharedApplication.Delegate is AppDelegate appDelegate)
            {
                appDelegate.sharerWindowController = sharerWindowController;
            }
        }
    }
}
