/*
 * Runs a macOS registration form that reads email, password, display name and an optional
 * subscription key from its outlets, checks them, and sends them to UserClient to create an
 * account. After a successful registration it logs in with the same field values and, once that
 * works, posts a notification asking observers to show the main view. Each failure shows a modal
 * critical alert; where the alert has a second button, pressing it posts a navigation-request
 * notification naming the target screen. All user-facing text comes from Lang, applied when the
 * view loads and again whenever the language-changed notification arrives on the default
 * notification center.
 */
using Foundation;
using System;
using AppKit;
using Common.Client;
using Common.Client.Helpers;
using Serilog;
using System.Threading.Tasks;
using static RemoteSupport.Mac.Globals;

namespace RemoteSupport.Mac.Controllers
{
    /// <summary>
    /// The Register attribute exposes this class to the Objective-C runtime under this name, so a
    /// nib or storyboard can create it.
    /// </summary>
    [Register("RegisterViewController")]
    public class RegisterViewController : NSViewController
    {
        /// <summary>
        /// One default center serves both as the source of language-change notifications and as the
        /// channel for every navigation and login-success request this controller posts.
        /// </summary>
        readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;

        /// <summary>
        /// The runtime uses this constructor when it wraps an existing native instance.
        /// </summary>
        public RegisterViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RegisterViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Builds the controller from the nib named by NibController.Register.NibName in the main
        /// bundle.
        /// </summary>
        public RegisterViewController() : base(NibController.Register.NibName, NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize() { }

        [Outlet]
        NSTextField AlreadyHaveAccountLabel { get; set; }

        [Outlet]
        NSTextField DisplayNameLabel { get; set; }

        [Outlet]
        NSTextField DisplayNameTextField { get; set; }

        [Outlet]
        NSTextField EmailLabel { get; set; }

        [Outlet]
        NSTextField EmailTextField { get; set; }

        [Outlet]
        NSButton LoginButton { get; set; }

        [Outlet]
        NSTextField PasswordLabel { get; set; }

        [Outlet]
        NSSecureTextField PasswordTextField { get; set; }

        [Outlet]
        NSButton RegisterButton { get; set; }

        [Outlet]
        NSButton SubscriptionKeyCheckBox { get; set; }

        [Outlet]
        NSTextField SubscriptionKeyLabel { get; set; }

        [Outlet]
        NSTextField SubscriptionKeyTextField { get; set; }

        /// <summary>
        /// The notification can arrive on any thread, and AppKit views must be changed on the main
        /// thread, so the relabelling is marshalled there.
        /// </summary>
        void LanguageChanged(NSNotification e)
        {
            Log.Debug(NotificationMessageReceived);

            InvokeOnMainThread(UpdateTranslations);
        }

        /// <summary>
        /// Outlets are connected only after base.ViewDidLoad, so translation and checkbox setup
        /// must come after that call.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UpdateTranslations();

            _notificationCenter.AddObserver((NSString)LanguageChangedNotification, LanguageChanged);

            // The checkbox starts off, so the key label and field start disabled to match it;
            // SubscriptionKeyCheckBoxClicked keeps them in step afterwards.
            SubscriptionKeyCheckBox.State = NSCellStateValue.Off;
            SubscriptionKeyLabel.Enabled = false;
            SubscriptionKeyTextField.Enabled = false;
        }

        /// <summary>
        /// Sets every label and button title from the current language. The same method runs at
        /// load and on each language change.
        /// </summary>
        void UpdateTranslations()
        {
            EmailLabel.StringValue = Lang.Translate(TranslationCategory, KeyEmail);
            PasswordLabel.StringValue = Lang.Translate(TranslationCategory, KeyPassword);
            DisplayNameLabel.StringValue = Lang.Translate(TranslationCategory, KeyDisplayName);
            SubscriptionKeyCheckBox.Title = Lang.Translate(TranslationCategory, KeyIHaveSubscriptionKey);
            SubscriptionKeyLabel.StringValue = Lang.Translate(TranslationCategory, KeySubscriptionKey);
            RegisterButton.Title = Lang.Translate(TranslationCategory, KeyRegister);
            AlreadyHaveAccountLabel.StringValue = Lang.Translate(TranslationCategory, KeyAlreadyHaveAnAccount);
            LoginButton.Title = Lang.Translate(TranslationCategory, KeyLogin);
        }

        /// <summary>
        /// Checks the email format first, then that the password is non-empty, and stops at the
        /// first failure, so only one message is returned. Display name and subscription key are
        /// not checked. On success, errorMessage stays empty.
        /// </summary>
        bool ValidInputs(out string errorMessage)
        {
            errorMessage = string.Empty;

            if (!ValidationHelper.IsValidEmailAddress(EmailTextField.StringValue))
            {
                errorMessage = Lang.Translate(TranslationCategory, KeyInvalidEmailAddress);
                return false;
            }

            if (string.IsNullOrEmpty(PasswordTextField.StringValue))
            {
                errorMessage = Lang.Translate(TranslationCategory, KeyInvalidEmptyPassword);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs after a successful registration. On login success, the user-info refresh is awaited
        /// before the login-success notification is posted, so the refresh has finished by the time
        /// observers receive it.
        /// </summary>
        async Task LoginButtonClickedAsync()
        {
            var success = await UserClient.UserLoginAsync(EmailTextField.StringValue, PasswordTextField.StringValue);

            if (success)
            {
                await UserClient.RefreshUserInfoAsync();
                _notificationCenter.PostNotificationName(DidReceiveLoginSuccessRequestNotification, (NSString)KeyNavigateToMainViewController);
            }
            else
            {
                // On login failure, a second server call returns an error object. Only a non-null
                // object whose type equals KeyInvalidCodeTypeId leads to the activation alert; a
                // null result, or any other type, leads to the invalid-credentials alert.
                var exception = await UserClient.GetUserExistsResponseAsync(EmailTextField.StringValue, PasswordTextField.StringValue);

                if (exception != null && KeyInvalidCodeTypeId.Equals(exception.type))
                {
                    var alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Critical,
                        InformativeText = Lang.Translate(TranslationCategory, KeyActivateThisPcByAdmin),
                        MessageText = Lang.Translate(CommonTranslationCategory, KeyError)
                    };

                    alert.AddButton(KeyOkButton);
                    alert.AddButton(KeyRegister);

                    var result = alert.RunModal();
                    // RunModal returns the code of the pressed button. Second refers to the second
                    // AddButton call, which here is the register button.
                    var registerPressed = result == (nint)NSAlertButtonReturn.Second;
                    if (registerPressed) _notificationCenter.PostNotificationName(DidReceiveNavigationRequestNotification, (NSString)KeyRegister);
                }
                else
                {
                    // The message contains the KeyXX placeholder, which is replaced by the
                    // translated register-account text. The same text labels the second button,
                    // and pressing it posts a navigation request naming KeyRegisterAccount.
                    var alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Critical,
                        InformativeText = Lang.Translate(TranslationCategory, KeyInvalidMailOrPasswordWithoutRegister).Replace(KeyXX, Lang.Translate(TranslationCategory, KeyRegisterAccount)),
                        MessageText = Lang.Translate(TranslationCategory, KeyAuthenticationFailed)
                    };

                    alert.AddButton(KeyOkButton);
                    alert.AddButton(Lang.Translate(TranslationCategory, KeyRegisterAccount));

                    var result = alert.RunModal();
                    var registerPressed = result == (nint)NSAlertButtonReturn.Second;
                    if (registerPressed) _notificationCenter.PostNotificationName(DidReceiveNavigationRequestNotification, (NSString)KeyRegisterAccount);
                }
            }
        }

        /// <summary>
        /// The key is sent only while the checkbox is on. For example, if the user types a key and
        /// then unchecks the box, an empty string is sent.
        /// </summary>
        async Task RegisterButtonClickedAsync()
        {
            var subscriptionKeyText = SubscriptionKeyCheckBox.State.Equals(NSCellStateValue.On)
                ? SubscriptionKeyTextField.StringValue
                : string.Empty;

            // The code treats a null result as success; otherwise it reads the result's type and
            // title to choose the alert.
            var exception = await UserClient.RegisterAsync(EmailTextField.StringValue, PasswordTextField.StringValue, DisplayNameTextField.StringValue, subscriptionKeyText);

            if (exception == null)
            {
                // Success reuses the login flow with the same field values. The user either
                // reaches the main view or sees the login-failure alerts.
                await LoginButtonClickedAsync();
            }
            else
            {
                // An invalid-code error offers a second button that posts a navigation request for
                // the login screen. Any other error shows the server-provided title as the alert
                // text.
                if (KeyInvalidCodeTypeId.Equals(exception.type))
                {
                    var alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Critical,
                        InformativeText = Lang.Translate(TranslationCategory, KeyTryAgainWithAnotherSubscriptionKey),
                        MessageText = Lang.Translate(TranslationCategory, KeyRegistrationNotSuccessful)
                    };

                    alert.AddButton(KeyOkButton);
                    alert.AddButton(KeyLogin);

                    var result = alert.RunModal();
                    var loginPressed = result == (nint)NSAlertButtonReturn.Second;
                    if (loginPressed) _notificationCenter.PostNotificationName(DidReceiveNavigationRequestNotification, (NSString)KeyLogin);
                }
                else
                {
                    var alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Critical,
                        InformativeText = exception.title,
                        MessageText = Lang.Translate(TranslationCategory, KeyRegistrationNotSuccessful)
                    };

                    alert.AddButton(KeyOk);

                    alert.RunModal();
                }
            }
        }

        /// <summary>
        /// Only requests navigation to the login screen; the entered email and password are not
        /// used here.
        /// </summary>
        [Action("LoginButtonClicked:")]
        void LoginButtonClicked(NSObject sender)
        {
            Log.Debug(LoginButtonWasClicked);
            _notificationCenter.PostNotificationName(DidReceiveNavigationRequestNotification, (NSString)KeyLogin);
        }

        [Action("RegisterButtonClicked:")]
        void RegisterButtonClicked(NSObject sender)
        {
            Log.Debug(RegisterButtonWasClicked);
            // When validation fails, the error alert is shown and no request is sent to the
            // server.
            if (!ValidInputs(out var errorMessage))
            {
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Critical,
                    InformativeText = errorMessage,
                    MessageText = Lang.Translate(CommonTranslationCategory, KeyError)
                };

                alert.AddButton(KeyOk);

                alert.RunModal();
            }
            else
            {
                // Registration starts only after both input checks pass.
                RegisterButtonClickedAsync();
            }
        }

        [Action("SubscriptionKeyCheckBoxClicked:")]
        void SubscriptionKeyCheckBoxClicked(NSObject sender)
        {
            Log.Debug(SubscriptionKeyWasClicked);
            // Both enabled flags are recomputed from the checkbox state on every click, so the
            // label and field stay enabled exactly while the box is on.
            SubscriptionKeyLabel.Enabled = SubscriptionKeyCheckBox.State.Equals(NSCellStateValue.On);
            SubscriptionKeyTextField.Enabled = SubscriptionKeyCheckBox.State.Equals(NSCellStateValue.On);
        }

        /// <summary>
        /// Disposes each outlet's managed wrapper and sets it to null. The null checks mean that a
        /// later call skips any outlet already released.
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
            if (DisplayNameLabel != null)
            {
                DisplayNameLabel.Dispose();
                DisplayNameLabel = null;
            }
            if (DisplayNameTextField != null)
            {
                DisplayNameTextField.Dispose();
                DisplayNameTextField = null;
            }
            if (SubscriptionKeyCheckBox != null)
            {
                SubscriptionKeyCheckBox.Dispose();
                SubscriptionKeyCheckBox = null;
            }
            if (SubscriptionKeyLabel != null)
            {
                SubscriptionKeyLabel.Dispose();
                SubscriptionKeyLabel = null;
            }
            if (SubscriptionKeyTextField != null)
            {
                SubscriptionKeyTextField.Dispose();
                SubscriptionKeyTextField = null;
            }
            if (RegisterButton != null)
            {
                RegisterButton.Dispose();
                RegisterButton = null;
            }
            if (AlreadyHaveAccountLabel != null)
            {
                AlreadyHaveAccountLabel.Dispose();
                AlreadyHaveAccountLabel = null;
            }
            if (LoginButton != null)
            {
                LoginButton.Dispose();
                LoginButton = null;
            }
        }
    }
}
