/*
 * Lets the user enter a remote ID and password, look up the relay serving that ID and open a
 * viewer window joined to it. Connect runs through a fixed path: input validation in
 * TryGetInputData, a blocking relay lookup and window creation in GetRelayAndJoinRoom, then
 * recording the ID in the recent-connections list. Whether Connect is enabled is decided by
 * OnGetDeviceIdSuccess from the subscription or the trial dates. That check runs after both user
 * and computer info are waited for, and again on user-info-loaded and login-state-change
 * notifications. The isLaunchFinished flag, read once from the app delegate, makes the inputs
 * read-only and blocks Connect and login-state handling. While it is set, colour changes are
 * applied.
 */
using AppKit;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Foundation;
using RemoteSupport.Mac.Components;
using RemoteSupport.Mac.Models;
using RemoteSupport.Mac.Views;
using Serilog;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace RemoteSupport.Mac
{
    [Register("RemoteComputerAccessViewController")]
    public partial class RemoteComputerAccessViewController : NSViewController
    {
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Copied from the app delegate only in ViewDidLoad, so later changes to the delegate's
        /// flag are not seen here. It stays false when the delegate is not an AppDelegate.
        /// </summary>
        private bool isLaunchFinished;

        // ###########################################################

        [Outlet]
        private GradientButton ConnectButton { get; set; }

        [Outlet]
        private NSTextField PasswordLabel { get; set; }

        [Outlet]
        private NSSecureTextField PasswordTextField { get; set; }

        [Outlet]
        private NSTextField RemoteComputerAccessLabel { get; set; }

        [Outlet]
        private NSComboBox RemoteIdCombobox { get; set; }

        [Outlet]
        private NSTextField RemoteIdLabel { get; set; }

        public RemoteComputerAccessViewController(IntPtr handle) : base(handle)
        {
            Construct();
        }

        [Export("initWithCoder:")]
        public RemoteComputerAccessViewController(NSCoder coder) : base(coder)
        {
            Construct();
        }

        public RemoteComputerAccessViewController() : base("RemoteComputerAccessViewController", NSBundle.MainBundle)
        {
            Construct();
        }

        private void Construct()
        {
        }

        /// <summary>
        /// Hides the base View with a typed one; the cast throws InvalidCastException if the loaded
        /// view is of another type.
        /// </summary>
        public new RemoteComputerAccessView View
        {
            get
            {
                return (RemoteComputerAccessView)base.View;
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
            if (appDelegate != null)
                isLaunchFinished = appDelegate.isLaunchFinished;

            // Do any additional setup after loading the view.
            SetTranslations();
            // Called synchronously here, so loading the view blocks until the user and computer
            // info waits return.
            SetDeviceIDandSupportedVersion();


            notificationCenter.AddObserver((NSString)Product.languageChangedNotificationString, LanguageChanged);
            notificationCenter.AddObserver((NSString)Product.userInfoChangedNotificationString, UserInfoChanged);
            notificationCenter.AddObserver((NSString)Product.userInfoLoadedNotificationString, SettingsUserInfoLoaded);

            // Passing the combo box as the object limits this observer to text changes in that
            // control.
            notificationCenter.AddObserver(NSControl.TextDidChangeNotification, RemoteIdInputChanged, RemoteIdCombobox);

            notificationCenter.AddObserver((NSString)Product.colorChangedNotificationString, ColorChanged);
            // Sets the initial title colour; later colours arrive through ColorChanged.
            if (ArgbColor.MainColor != null)
                RemoteComputerAccessLabel.TextColor = NSColor.FromRgba(ArgbColor.MainColor.Red, ArgbColor.MainColor.Green, ArgbColor.MainColor.Blue, ArgbColor.MainColor.Alpha);

            // Fills the drop-down with saved connections; it is rebuilt the same way after each
            // Connect.
            var cons = LastConnections.GetLastConnections().ToList();
            RemoteIdCombobox.DataSource = new ComboBoxDatasource(cons);

            if (isLaunchFinished) MakeInputsReadOnly();
        }

        internal void MakeInputsReadOnly()
        {
            RemoteIdCombobox.Editable = false;
            PasswordTextField.Editable = false;
        }

        private void RemoteIdInputChanged(NSNotification notification)
        {

            var txt = RemoteIdCombobox.StringValue;
            // Keeps only digits and spaces, so typing "12a-34" leaves "1234" before formatting.
            var parsedTxt = new string(txt.Where(c => char.IsDigit(c) || c.Equals(' ')).ToArray());
            RemoteIdCombobox.StringValue = parsedTxt;

            var currText = RemoteIdCombobox.StringValue;
            // The caret comes from the field editor and falls back to 0 when the field is not
            // being edited.
            int caretPosition = (int)(RemoteIdCombobox.CurrentEditor?.SelectedRange.Location ?? 0);

            // When the helper succeeds, its formatted text and caret position replace the current
            // ones; otherwise the stripped text stays as is.
            if (FormattingHelper.TryFormatRemoteSupportId(currText, caretPosition, out string formattedId, out int newCaretPosition))
            {
                RemoteIdCombobox.StringValue = formattedId;

                if (RemoteIdCombobox.CurrentEditor != null)
                {
                    RemoteIdCombobox.CurrentEditor.SelectedRange = new NSRange(newCaretPosition, 0);
                }
            }

            // The cap counts the spaces too, so a 12-character entry loses its last character.
            if (RemoteIdCombobox.StringValue.Length > 11)
            {
                RemoteIdCombobox.StringValue = RemoteIdCombobox.StringValue.Substring(0, 11);
            }
        }

        private void GetRelayAndJoinRoom(string remoteId, string password)
        {
            // Wait blocks the calling thread, normally the UI thread, until the lookup finishes.
            var task = Task.Run(() => UserClient.GetComputerRelayAsync(remoteId));
            // Waits for the relay lookup to finish. The service's error, or a null response, ends
            // here, so no viewer window is opened.
            try
            {
                task.Wait();
            }
            catch (AggregateException e)
            {
                // Only the inner exception's message reaches the user.
                ShowError(e.InnerException.Message);
                return;
            }
            var response = task.Result;

            if (response == null)
            {
                Log.Error("No response from user server to get computer.");
                return;
            }

            // The display name falls back to the user's login name. With a profile
            // display name it becomes "Name (own ID)".
            var displayName = Environment.UserName;
            if (!string.IsNullOrEmpty(UserClient.userInfo.DisplayName))
            {
                displayName = UserClient.userInfo.DisplayName + " (" + SharerCredentials.MyRemoteSupportId + ")";
            }

            // RoomId is taken from the service response, not from the typed ID.
            var info = new ConnectionInfo()
            {
                RelayHostname = response.RelayAddress,
                Port = response.RelayPort,
                DisplayName = displayName,
                Role = ConnectionInfo.ConnectionRole.Viewer,
                RoomId = response.RemoteSupportId,
                UserId = UserClient.userInfo.Id,
                Password = password,
            };

            var storyboard = NSStoryboard.FromName("Main", null);
            // Each connect creates a new window controller from the Main storyboard's initial
            // controller.
            var controller = storyboard.InstantiateInitialController() as ViewerWindowController;
            controller.Info = info;

            var app = NSApplication.SharedApplication.Delegate as AppDelegate;
            // The controller is registered in the delegate's dictionary under its window's
            // ControllerGuid. This step is skipped when the delegate is not an AppDelegate.
            if (app != null) app.viewerWindowControllersDictionary.Add(controller.Window.ControllerGuid, controller);

            controller.ShowWindow(NSApplication.SharedApplication.KeyWindow);
        }

        private bool TryGetInputData(out string remoteId, out string password)
        {
            remoteId = RemoteIdCombobox.StringValue;
            password = PasswordTextField.StringValue;

            // Empty text, or any character other than 0 to 9 and the spaces of the display form,
            // fails this check.
            var remoteIdIsValid = !string.IsNullOrEmpty(remoteId) && Regex.IsMatch(remoteId.Replace(" ", ""), "^[0-9]+$");

            // When both inputs are bad, the remote ID error is the one shown.
            if (!remoteIdIsValid || string.IsNullOrEmpty(password))
            {
                Log.Error("Remote ID or password is invalid.");
                ShowError(!remoteIdIsValid ? Lang.Translate("RemoteComputerAccessViewController", "00079 Invalid remote ID.") : Lang.Translate("RemoteComputerAccessViewController", "00140 Incorrect password."));

                return false;
            }

            // Spaces are stripped only on success; after a failure the out value still holds the
            // raw text.
            remoteId = remoteId.Replace(" ", "");

            return true;
        }

        private static void ShowError(string text)
        {
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                InformativeText = text,
                MessageText = Lang.Translate("Common", "00080 Error"),
            };
            alert.AddButton("00024 OK");
            // RunModal blocks until the alert is dismissed.
            alert.RunModal();
        }

        private void LanguageChanged(NSNotification notification)
        {
            Log.Debug("LanguageChangeNotification received");
            InvokeOnMainThread(() => SetTranslations());
        }

        private void ColorChanged(NSNotification notification)
        {
            // Colour updates are applied only after the launch has finished.
            if (!isLaunchFinished)
                return;

            if (notification.Object is null)
            {
                Log.Error("ColorChangedNotificationString notification's object is null");
                return;
            }

            // The explicit cast throws if the notification carries an object that is not an
            // NSColor.
            var controlColor = (NSColor)notification.Object;
            RemoteComputerAccessLabel.TextColor = controlColor;
            ConnectButton.UpdateColor(controlColor);
        }

        private void UserInfoChanged(NSNotification notification)
        {
            // Login-state changes are ignored once the launch has finished.
            if (isLaunchFinished) return;

            Log.Debug("UserInfoChangedNotification received");

            if (notification.Object is null || !(notification.Object is NSDictionary))
            {
                Log.Error("ColorChangedNotificationString notification's object is null");
                return;
            }

            var dict = notification.Object as NSDictionary;

            // Both states are compared as strings in OnLoginStateChanged.
            var oldLoginState = dict["oldLoginState"].ToString();
            var currentLoginState = dict["currentLoginState"].ToString();

            // BeginInvokeOnMainThread queues the re-check without waiting for it, unlike the
            // InvokeOnMainThread calls used by the other handlers.
            BeginInvokeOnMainThread(() => OnLoginStateChanged(oldLoginState, currentLoginState));
        }

        private void SettingsUserInfoLoaded(NSNotification notification)
        {
            Log.Debug("LoginResult Notification received");
            InvokeOnMainThread(() => OnUserInfoLoaded());
        }

        private void SetDeviceIDandSupportedVersion()
        {
            // Both waits must succeed; if either fails, Connect keeps whatever enabled state it
            // had.
            if (!UserClient.WaitForUserInfo())
            {
                Log.Error("Failed to get user info while starting up.");
                return;
            }
            if (!UserClient.WaitForCurrentComputerInfo())
            {
                Log.Error("Failed to get computer info while starting up.");
                return;
            }
            InvokeOnMainThread(() => OnGetDeviceIdSuccess());
        }

        private void SetTranslations()
        {
            PasswordLabel.StringValue = Lang.Translate("RemoteComputerAccessViewController", "00011 Password:");
            RemoteIdLabel.StringValue = Lang.Translate("RemoteComputerAccessViewController", "00065 Remote ID:");
            RemoteComputerAccessLabel.StringValue = Lang.Translate("RemoteComputerAccessViewController", "00012 Remote Support");
            ConnectButton.Title = Lang.Translate("RemoteComputerAccessViewController", "00013 Connect");
        }

        // ###########################################################

        [Action("ConnectButtonClicked:")]
        private void ConnectButtonClicked(NSObject sender)
        {
            // Connect does nothing once the launch has finished, matching the read-only inputs.
            if (isLaunchFinished)
                return;

            if (!TryGetInputData(out string remoteId, out string password))
            {
                return;
            }

            GetRelayAndJoinRoom(remoteId, password);
            // The ID is recorded after the join attempt whatever its outcome, in its displayed
            // form with spaces.
            LastConnections.Add(RemoteIdCombobox.StringValue);
            var cons = LastConnections.GetLastConnections().ToList();
            RemoteIdCombobox.DataSource = new ComboBoxDatasource(cons);
        }

        /// <summary>
        /// Disposes each native outlet and clears its property, so a repeated call skips the ones
        /// already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (ConnectButton != null)
            {
                ConnectButton.Dispose();
                ConnectButton = null;
            }

            if (PasswordLabel != null)
            {
                PasswordLabel.Dispose();
                PasswordLabel = null;
            }

            if (PasswordTextField != null)
            {
                PasswordTextField.Dispose();
                PasswordTextField = null;
            }

            if (RemoteComputerAccessLabel != null)
            {
                RemoteComputerAccessLabel.Dispose();
                RemoteComputerAccessLabel = null;
            }

            if (RemoteIdCombobox != null)
            {
                RemoteIdCombobox.Dispose();
                RemoteIdCombobox = null;
            }

            if (RemoteIdLabel != null)
            {
                RemoteIdLabel.Dispose();
                RemoteIdLabel = null;
            }
        }

        private void OnUserInfoLoaded()
        {
            SetDeviceIDandSupportedVersion();
        }

        /// <summary>
        /// Another user signed in or out: whether Connect is allowed is checked again for them.
        /// </summary>
        private void OnLoginStateChanged(string oldLoginState, string currentLoginState)
        {
            // Only a real change of state triggers the waits and the Connect re-check.
            if (oldLoginState != currentLoginState)
            {
                SetDeviceIDandSupportedVersion();
            }
        }

        private void OnGetDeviceIdSuccess()
        {
            // With a subscription key present, Connect is enabled only while the expiration lies
            // after the current UTC time.
            if (UserClient.userInfo != null && UserClient.userInfo.Subscription != null
                && !string.IsNullOrEmpty(UserClient.userInfo.Subscription.Key))
            {
                if (UserClient.userInfo.Subscription.Expiration > DateTime.UtcNow)
                {
                    ConnectButton.Enabled = true;
                }
                else
                {
                    ConnectButton.Enabled = false;
                }
            }
            else
            {
                // Without a subscription, a trial that never started (MinValue) or starts in the
                // future disables Connect.
                if (UserClient.currentComputerInfo.TrialStartedAt == DateTime.MinValue || UserClient.currentComputerInfo.TrialStartedAt > DateTime.UtcNow)
                {
                    ConnectButton.Enabled = false;
                    return;
                }

                // Dates are compared without times. If TrialDurationDays were 14, a trial started
                // at any hour of day 1 ends at midnight of day 15, and Connect stays enabled for
                // all of day 15.
                var trialEnd = UserClient.currentComputerInfo.TrialStartedAt.Date.AddDays(Product.TrialDurationDays);

                if (trialEnd >= DateTime.UtcNow.Date)
                {
                    ConnectButton.Enabled = true;
                }
                else
                {
                    ConnectButton.Enabled = false;
                }
            }
        }
    }
}
