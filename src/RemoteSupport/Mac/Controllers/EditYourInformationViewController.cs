/*
 * Lets a user edit their display name and, when an account user name is present, their email and
 * password. When the view loads, it fills the labels with translated text and the fields from
 * UserClient.userInfo. It then subscribes to two notifications that redo those fills on the main
 * thread. Pressing Save runs TestIfValid and either shows its error in an alert or sends the field
 * values through UserClient.ChangeUserInfoAsync, refreshing the user info and posting a
 * notification on success. The observer tokens stored in ViewDidLoad are removed in Dispose.
 */
using System;
using System.Threading.Tasks;
using Common.Client;
using Common.Client.Helpers;
using Foundation;
using AppKit;
using ga;

namespace RemoteSupport.Mac.Controllers
{
    [Register("EditYourInformationViewController")]
    public class EditYourInformationViewController : NSViewController
    {
        /// <summary>
        /// Shared default center: the same instance adds the observers, removes them in Dispose and
        /// posts after a save.
        /// </summary>
        readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Tokens returned by AddObserver. Both are set together in ViewDidLoad and stay null if
        /// the view never loaded.
        /// </summary>
        NSObject languageObserver, userInfoObserver;

        #region Constructors

        /// <summary>
        /// Used when the runtime wraps an existing native instance.
        /// </summary>
        public EditYourInformationViewController(IntPtr handle) : base(handle)
        {
            Init();
        }

        /// <summary>
        /// Used when the controller is unarchived from a storyboard or nib.
        /// </summary>
        [Export("initWithCoder:")]
        public EditYourInformationViewController(NSCoder coder) : base(coder)
        {
            Init();
        }

        /// <summary>
        /// Creates the controller from code, loading the nib named by ht.eR() from the main bundle.
        /// </summary>
        public EditYourInformationViewController() : base(ht.eR(), NSBundle.MainBundle)
        {
            Init();
        }

        #endregion
        
        private void Init()
        {
            
        }
        
        #region Notification Selectors

        /// <summary>
        /// Observer callbacks can arrive on the posting thread, so UI work is deferred to the main
        /// thread, where AppKit views must be updated.
        /// </summary>
        void LanguageHasChangedNotificationCalled(NSNotification notification)
        {
            Serilog.Log.Debug(ht.K());
            InvokeOnMainThread(LanguageHasChanged);
        }

        void UserInfoHasChangedNotificationCalled(NSNotification notification)
        {
            Serilog.Log.Debug(ht.er());
            InvokeOnMainThread(UserInfoHasChanged);
        }
        
        #endregion
        
        #region Overrides
        
        /// <summary>
        /// Fields are filled first, while the outlets are connected; the observers are added
        /// afterwards so that later changes re-run the same fill methods.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            UpdateLanguage();
            UpdateUser();
            languageObserver = notificationCenter.AddObserver((NSString)ht.j(), LanguageHasChangedNotificationCalled);
            userInfoObserver = notificationCenter.AddObserver((NSString)ht.aW(), UserInfoHasChangedNotificationCalled);
        }

        /// <summary>
        /// The observers hold this controller, so they are removed when it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only languageObserver is tested because both tokens are assigned together in
            // ViewDidLoad; when the view never loaded, both are null and nothing is removed.
            if (disposing && languageObserver != null)
            {
                notificationCenter.RemoveObserver(languageObserver);
                notificationCenter.RemoveObserver(userInfoObserver);
            }
            base.Dispose(disposing);
        }
        
        #endregion
        
        #region Methods
        
        /// <summary>
        /// With no user info, the method returns and leaves the fields as they are. An empty or
        /// null UserName hides the email, password and confirm rows together, so a user with a
        /// display name but no user name sees only the display-name field.
        /// </summary>
        void UpdateUser()
        {
            if (UserClient.userInfo == null)
                return;
            
            DisplayNameTextField.StringValue = UserClient.userInfo?.DisplayName ?? string.Empty;
            EmailTextField.StringValue = UserClient.userInfo?.UserName ?? string.Empty;
            
            var userNameIsEmpty = string.IsNullOrEmpty(UserClient.userInfo?.UserName ?? string.Empty);
            EmailLabel.Hidden = userNameIsEmpty;
            EmailTextField.Hidden = userNameIsEmpty;
            PasswordLabel.Hidden = userNameIsEmpty;
            PasswordTextField.Hidden = userNameIsEmpty;
            ConfirmPasswordLabel.Hidden = userNameIsEmpty;
            ConfirmPasswordTextField.Hidden = userNameIsEmpty;
        }
        
        /// <summary>
        /// All strings share ht.k() as the first Translate argument. The method runs again on every
        /// language notification, so it only sets text and can be repeated.
        /// </summary>
        void UpdateLanguage()
        {
            EmailLabel.StringValue = Lang.Translate(ht.k(), ht.ei());
            PasswordLabel.StringValue = Lang.Translate(ht.k(), ht.eS());
            ConfirmPasswordLabel.StringValue = Lang.Translate(ht.k(), ht.es());
            DisplayNameLabel.StringValue = Lang.Translate(ht.k(), ht.eN());
            SaveButton.Title = Lang.Translate(ht.k(), ht.eT());
        }

        /// <summary>
        /// Returns true with an empty message when no user name is present, since the email and
        /// password rows are hidden then. Otherwise the email must be valid, and the passwords are
        /// compared only when either box has text: password "abc" with an empty confirm box fails,
        /// while two empty boxes pass.
        /// </summary>
        private bool TestIfValid(out string errorMessage)
        {
            errorMessage = string.Empty;

            var localUserIsLoggedIn = !string.IsNullOrEmpty(UserClient.userInfo?.UserName ?? string.Empty);
            if (localUserIsLoggedIn)
            {
                if (!ValidationHelper.IsValidEmailAddress(EmailTextField.StringValue))
                {
                    errorMessage = Lang.Translate(ht.k(), ht.eP());
                    return false;   
                }

                if (!string.IsNullOrEmpty(PasswordTextField.StringValue) || !string.IsNullOrEmpty(ConfirmPasswordTextField.StringValue))
                {
                    // Equals is called on the password side, so a null StringValue is replaced by
                    // ht.E() before the comparison.
                    if (!(PasswordTextField.StringValue ?? ht.E()).Equals(ConfirmPasswordTextField.StringValue))
                    {
                        errorMessage = Lang.Translate(ht.k(), ht.et());
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Sends all three field values, including an empty password when the boxes are blank. A
        /// false result shows a critical alert titled with Product.Name, whose text is two
        /// translated lines joined by Environment.NewLine, and stops there.
        /// </summary>
        async Task SaveChangesAsync()
        {
            var userInfo = new CentralizedAPI.Responses.ClientUserInfoResponse
            {
                UserName = EmailTextField.StringValue,
                Password = PasswordTextField.StringValue,
                DisplayName = DisplayNameTextField.StringValue,
            };
            var userInfoChanged = await UserClient.ChangeUserInfoAsync(userInfo);
            if (!userInfoChanged)
            {
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Critical,
                    InformativeText = $"{Lang.Translate(ht.aE(), ht.dd())}{Environment.NewLine}{Lang.Translate(ht.k(), ht.Gi())}",
                    MessageText = Product.Name
                };
                alert.AddButton(ht.aF());
                alert.RunModal();
                return;
            }

            // Reached only after a successful change: the cached user info is refreshed before the
            // notification is posted, so listeners that read UserClient.userInfo get the new
            // values.
            await UserClient.RefreshUserInfoAsync();
            notificationCenter.PostNotificationName(ht.aN(), new NSString(ht.aR()));
        }

        #endregion
        
        #region Notification Callbacks

        /// <summary>
        /// Main-thread targets of the observer callbacks above.
        /// </summary>
        void LanguageHasChanged()
        {
            UpdateLanguage();
        }
        
        void UserInfoHasChanged()
        {
            UpdateUser();
        }
        
        #endregion
        
        #region Outlets

        /// <summary>
        /// Outlet properties are connected from the interface file when the view loads; their
        /// setters let ReleaseDesignerOutlets clear them.
        /// </summary>
        [Outlet]
        NSTextField ConfirmPasswordLabel { get; set; }

        [Outlet]
        NSStackView ConfirmPasswordStackView { get; set; }

        [Outlet]
        NSSecureTextField ConfirmPasswordTextField { get; set; }

        [Outlet]
        NSTextField DisplayNameLabel { get; set; }

        [Outlet]
        NSTextField DisplayNameTextField { get; set; }

        [Outlet]
        NSTextField EmailLabel { get; set; }

        [Outlet]
        NSStackView EmailStackView { get; set; }

        [Outlet]
        NSTextField EmailTextField { get; set; }

        [Outlet]
        NSTextField PasswordLabel { get; set; }

        [Outlet]
        NSStackView PasswordStackView { get; set; }

        [Outlet]
        NSSecureTextField PasswordTextField { get; set; }

        [Outlet]
        NSButton SaveButton { get; set; }

        /// <summary>
        /// Validation runs synchronously. On failure, its message is shown in a modal critical
        /// alert and nothing is sent.
        /// </summary>
        [Action("SaveButtonClicked:")]
        void SaveButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug(ht.eU());
            
            if (!TestIfValid(out var errorMessage))
            {
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Critical,
                    InformativeText = errorMessage,
                    MessageText = Lang.Translate(ht.aE(), ht.ae())
                };
                
                alert.AddButton(ht.aF());
                alert.RunModal();
                return;
            }
            
            // The task is started without being awaited, so the handler returns while the request
            // and any failure alert carry on.
            SaveChangesAsync();
        }

        /// <summary>
        /// Disposes each outlet, including the three stack views referenced only here, and sets it
        /// to null; a second call finds every property null and does nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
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

            if (SaveButton != null)
            {
                SaveButton.Dispose();
                SaveButton = null;
            }

            if (EmailStackView != null)
            {
                EmailStackView.Dispose();
                EmailStackView = null;
            }

            if (PasswordStackView != null)
            {
                PasswordStackView.Dispose();
                PasswordStackView = null;
            }

            if (ConfirmPasswordStackView != null)
            {
                ConfirmPasswordStackView.Dispose();
                ConfirmPasswordStackView = null;
            }
        }
        
        #endregion
    }
}
