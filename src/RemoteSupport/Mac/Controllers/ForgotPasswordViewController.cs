/*
 * Drives a password-reset form. On load it fills labels and button titles with translated texts
 * and subscribes to language-change notifications so they can be refreshed later. The send-token
 * button checks the e-mail and asks the user client to create a reset token. The change-password
 * button validates every field and asks the user client to reset the password with the typed
 * password and token. Each request ends in a modal alert, where a null exception response means
 * success. After a successful reset, the controller posts the tab-switch notification naming the
 * login controller, which the account tab controller above matches against its tab identifiers.
 */
using System;
using System.Threading.Tasks;
using AppKit;
using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Helpers;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac.Controllers
{
    ///<summary>
    /// A class providing methods to be executed on <see cref="ForgotPasswordViewController"/> 
    /// view events (implements <see cref="NSViewController"/>).
    /// <para>
    /// Classes inheriting from <see cref="NSViewController"/> are the specific named controllers
    /// used as defined within Apple Human Interface Guidelines. As it is clearly stated in the
    /// referenced guides these kind of classes are view-specific controllers dealing with loading,
    /// unloading, setting up the visible content as well as transferring data to and from the
    /// corresponding registered view to the storyboard.
    /// </para>
    ///</summary>
    [Register(nameof(ForgotPasswordViewController))]
    public class ForgotPasswordViewController : NSViewController
    {
        /// <summary>
        /// Default notification center, used both to observe language changes and to post the
        /// tab-switch request after a successful reset.
        /// </summary>
        private readonly NSNotificationCenter _notification = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// The NSViewController object's coder initializer
        /// </summary>
        public ForgotPasswordViewController(IntPtr handle) : base(handle) => Initialize();

        /// <summary>
        /// The NSViewController object's exportable coder initializer
        /// </summary>
        [Export("initWithCoder:")]
        public ForgotPasswordViewController(NSCoder coder) : base(coder) => Initialize();

        /// <summary>
        /// Wraps the controller's constructors initializer
        /// </summary>
        public ForgotPasswordViewController() : base(Constants.CLASS_NAME_FORGOT_PASSWORD_VIEW_CONTROLLER, NSBundle.MainBundle) => Initialize();

        /// <summary>
        /// A mandatory method that holds all the constructors-related methods
        /// </summary>
        private void Initialize() { }

        /// <summary>
        /// Notification callback. The text update is marshalled to the main thread because AppKit
        /// controls must be changed there, and the notification may be delivered on the thread that
        /// posted it.
        /// </summary>
        private void LanguageChanged(NSNotification notification)
        {
            Log.Debug(Constants.LANGUAGE_CHANGED_LOG_HEADER);
            InvokeOnMainThread(LoadUITexts);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Texts are loaded before the observer is added, so the first display does not depend
            // on any language-change notification arriving.
            LoadUITexts();
            _notification.AddObserver((NSString)Constants.LANGUAGE_CHANGED, LanguageChanged);
        }

        /// <summary>
        /// Each label and button takes its text from the application UI translation file, so
        /// rerunning this after a language change overwrites the previous strings in place.
        /// </summary>
        private void LoadUITexts()
        {
            EmailLabel.StringValue = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD_EMAIL_LABEL);
            SendResetPasswordTokenButton.Title = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD_RESET_TOKEN_BUTTON);
            TokenReceivedLabel.StringValue = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD_TOKEN_LABEL);
            PasswordLabel.StringValue = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD_PASSWORD_LABEL);
            ConfirmPasswordLabel.StringValue = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD_CONFIRM_PASSWORD_LABEL);
            ChangePasswordButton.Title = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD_CHANGE_PASSWORD_BUTTON);
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets the message and returns false,
        /// so only one problem is reported at a time. Example: a valid e-mail, token "abc",
        /// password "x1" and confirmation "x2" pass the first three checks and fail on the match
        /// with the don't-match text. An empty password with an empty confirmation fails at the
        /// required check, before the match is compared. The message stays empty when the result is
        /// true.
        /// </summary>
        private bool IsChangePasswordValid(out string message)
        {
            message = string.Empty;
            if (!ValidationHelper.IsValidEmailAddress(EmailTextField.StringValue))
            {
                message = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.FORGOT_PASSWORD_INVALID_EMAIL_TEXT);
                return false;
            }
            if (string.IsNullOrEmpty(TokenReceivedTextField.StringValue))
            {
                message = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD_TOKEN_REQUIRED_TEXT);
                return false;
            }
            if (string.IsNullOrEmpty(PasswordTextField.StringValue))
            {
                message = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_PASSWORD_REQUIRED_TEXT);
                return false;
            }
            if (!PasswordTextField.StringValue.Equals(ConfirmPasswordTextField.StringValue))
            {
                message = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_PASSWORD_DONT_MATCH_TEXT);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the typed password and token to the user client. A null response is treated as
        /// success; any response object is a failure, and its title is shown under a translated
        /// error header.
        /// </summary>
        private async Task TryChangePasswordAsync()
        {
            ExceptionResponse? exceptionResponse = await UserClient.ResetPassword(PasswordTextField.StringValue, TokenReceivedTextField.StringValue);
            var alert = new NSAlert { MessageText = Product.Name };
            var dialogOK = false;
            if (exceptionResponse == null)
            {
                alert.InformativeText = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.FORGOT_PASSWORD_CHANGE_PASSWORD_SUCCEED);
                alert.AlertStyle = NSAlertStyle.Informational;
                dialogOK = true;
            }
            else
            {
                alert.InformativeText =
                    Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.ERROR_MESSAGE_HEADER) +
                    Environment.NewLine +
                    exceptionResponse.title;
                alert.AlertStyle = NSAlertStyle.Critical;
            }
            alert.AddButton(Constants.BTN_TITLE_OK);
            // RunModal blocks until the OK button closes the alert, so the tab switch below
            // happens only after the user has dismissed the success message.
            alert.RunModal();
            if (dialogOK)
            {
                // The object is the login controller's class name as an NSString. The account tab
                // controller selects the tab whose identifier equals it and changes nothing if no
                // identifier matches.
                _notification.PostNotificationName(Constants.SWITCH_TAB_ITEM, (NSString)Constants.CLASS_NAME_LOGIN_VIEW_CONTROLLER);
            }
        }

        private async Task TryCreateResetPasswordTokenAsync()
        {
            ExceptionResponse? exceptionResponse = await UserClient.CreateResetPasswordToken(EmailTextField.StringValue);
            var alert = new NSAlert { MessageText = Product.Name };
            if (exceptionResponse == null)
            {
                // The translated text holds a placeholder key that is replaced by the typed
                // e-mail, so the alert names the address that was entered.
                alert.InformativeText =
                    Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.FORGOT_PASSWORD_TOKEN_SENT_TEXT)
                        .Replace(Constants.FORGOT_PASSWORD_EMAIL_KEY, EmailTextField.StringValue);
                alert.AlertStyle = NSAlertStyle.Informational;

            }
            else
            {
                // Failure text uses the same placeholder replacement, then appends a line break
                // and the response title.
                alert.InformativeText =
                    Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.FORGOT_PASSWORD_TOKEN_FAILED_TEXT)
                    .Replace(Constants.FORGOT_PASSWORD_EMAIL_KEY, EmailTextField.StringValue) +
                    Environment.NewLine +
                    exceptionResponse.title;
                alert.AlertStyle = NSAlertStyle.Critical;
            }
            alert.AddButton(Constants.BTN_TITLE_OK);
            alert.RunModal();
        }

        /// <summary>
        /// Outlets are connected from the storyboard and are usable once the view has loaded, which
        /// is why texts are set in ViewDidLoad rather than in Initialize.
        /// </summary>
        [Outlet]
        NSButton ChangePasswordButton { get; set; }

        [Outlet]
        NSTextField ConfirmPasswordLabel { get; set; }

        [Outlet]
        NSSecureTextField ConfirmPasswordTextField { get; set; }

        [Outlet]
        NSTextField EmailLabel { get; set; }

        [Outlet]
        NSTextField EmailTextField { get; set; }

        [Outlet]
        NSTextField PasswordLabel { get; set; }

        [Outlet]
        NSSecureTextField PasswordTextField { get; set; }

        [Outlet]
        NSButton SendResetPasswordTokenButton { get; set; }

        [Outlet]
        NSTextField TokenReceivedLabel { get; set; }

        [Outlet]
        NSTextField TokenReceivedTextField { get; set; }

        [Action("ChangePasswordButtonClicked:")]
        private void ChangePasswordButtonClicked(NSObject sender)
        {
            Log.Debug(Constants.LOG_ON_BUTTON_CHANGE_PASSWORD_CLICKED);
            // Invalid input shows a critical warning alert with the message from validation and
            // returns before any request is made.
            if (!IsChangePasswordValid(out string message))
            {
                var alert = new NSAlert
                {
                    MessageText = Lang.Translate(Constants.FILE_APPLICATION_MESSAGES, Constants.WARNING_MESSAGE_HEADER),
                    InformativeText = message,
                    AlertStyle = NSAlertStyle.Critical
                };
                alert.AddButton(Constants.BTN_TITLE_OK);
                alert.RunModal();
                return;
            }
            // The task is discarded rather than awaited, so the click handler returns at once
            // while the request and its result alert proceed asynchronously.
            _ = TryChangePasswordAsync().ConfigureAwait(false);
        }

        [Action("SendResetPasswordTokenButtonClicked:")]
        private void SendResetPasswordTokenButtonClicked(NSObject sender)
        {
            Log.Debug(Constants.LOG_ON_BUTTON_SEND_RESET_PASSWORD_TOKEN_CLICKED);
            // Only the e-mail is needed to request a token, so only that field is validated here.
            if (!ValidationHelper.IsValidEmailAddress(EmailTextField.StringValue))
            {
                var alert = new NSAlert
                {
                    MessageText = Lang.Translate(Constants.FILE_APPLICATION_MESSAGES, Constants.WARNING_MESSAGE_HEADER),
                    InformativeText = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.FORGOT_PASSWORD_INVALID_EMAIL_TEXT),
                    AlertStyle = NSAlertStyle.Critical
                };
                alert.AddButton(Constants.BTN_TITLE_OK);
                alert.RunModal();
                return;
            }
            _ = TryCreateResetPasswordTokenAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Disposes each connected outlet and sets it to null. The null checks let a second call
        /// pass over outlets that are already released.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (EmailLabel != null)
            {
                EmailLabel.Dispose();
                EmailLabel = null;
            }
            if (EmailTextField != null)
            {
                EmailTextField.Dispose();
                EmailTextField = null;
            }
            if (SendResetPasswordTokenButton != null)
            {
                SendResetPasswordTokenButton.Dispose();
                SendResetPasswordTokenButton = null;
            }
            if (TokenReceivedLabel != null)
            {
                TokenReceivedLabel.Dispose();
                TokenReceivedLabel = null;
            }
            if (TokenReceivedTextField != null)
            {
                TokenReceivedTextField.Dispose();
                TokenReceivedTextField = null;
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
            if (ConfirmPasswordLabel != null)
            {
                ConfirmPasswordLabel.Dispose();
                ConfirmPasswordLabel = null;
            }
            if (ConfirmPasswordTextField != null)
            {
                ConfirmPasswordTextField.Dispose();
                ConfirmPasswordTextField = null;
            }
            if (ChangePasswordButton != null)
            {
                ChangePasswordButton.Dispose();
                ChangePasswordButton = null;
            }
        }
    }
}
