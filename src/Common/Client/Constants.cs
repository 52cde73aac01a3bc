using RemoteSupport.Mac;

namespace Common.Client
{
    /// <summary>
    /// Names shared by the client's screens: nib and class names, storyboard names and
    /// identifiers, notification names, the sections and keys of the translation file, and log
    /// texts.
    /// </summary>
    public static class Constants
    {
        #region Account
        public const string CLASS_NAME_ACCOUNT_TAB_VIEW_CONTROLLER = "AccountTabViewController";
        public const string CLASS_NAME_FORGOT_PASSWORD_VIEW_CONTROLLER = "ForgotPasswordViewController";
        /// <summary>Also the identifier of the account tab that holds the log-in page.</summary>
        public const string CLASS_NAME_LOGIN_VIEW_CONTROLLER = DisplayPageMessage.RequestLogInPage;

        /// <summary>Object: the identifier of the account tab to select (NSString).</summary>
        public const string SWITCH_TAB_ITEM = DisplayPageMessage.RequestButtonPage;
        public const string LANGUAGE_CHANGED = "SyncUITranslations";

        public const string LANGUAGE_CHANGED_LOG_HEADER = "Language changed";
        public const string SWITCH_TAB_ITEM_LOG_HEADER = "Account tab switch requested";
        public const string ERROR_LOG_MSG_INVALID_NOTIFICATION = "The notification carries no tab identifier";
        public const string LOG_ON_BUTTON_CHANGE_PASSWORD_CLICKED = "Change password button clicked";
        public const string LOG_ON_BUTTON_SEND_RESET_PASSWORD_TOKEN_CLICKED = "Send reset password token button clicked";

        public const string FILE_APPLICATION_UI = "ApplicationUI";
        public const string FILE_APPLICATION_MESSAGES = "ApplicationMessages";

        public const string APPEAR_LOGIN = "APPEAR_LOGIN";
        public const string APPEAR_REGISTER = "APPEAR_REGISTER";
        public const string APPEAR_FORGOT_PASSWORD = "APPEAR_FORGOT_PASSWORD";
        public const string APPEAR_EDIT_YOUR_INFORMATION = "APPEAR_EDIT_YOUR_INFORMATION";
        public const string APPEAR_FORGOT_PASSWORD_EMAIL_LABEL = "APPEAR_FORGOT_PASSWORD_EMAIL_LABEL";
        public const string APPEAR_FORGOT_PASSWORD_RESET_TOKEN_BUTTON = "APPEAR_FORGOT_PASSWORD_RESET_TOKEN_BUTTON";
        public const string APPEAR_FORGOT_PASSWORD_TOKEN_LABEL = "APPEAR_FORGOT_PASSWORD_TOKEN_LABEL";
        public const string APPEAR_FORGOT_PASSWORD_PASSWORD_LABEL = "APPEAR_FORGOT_PASSWORD_PASSWORD_LABEL";
        public const string APPEAR_FORGOT_PASSWORD_CONFIRM_PASSWORD_LABEL = "APPEAR_FORGOT_PASSWORD_CONFIRM_PASSWORD_LABEL";
        public const string APPEAR_FORGOT_PASSWORD_CHANGE_PASSWORD_BUTTON = "APPEAR_FORGOT_PASSWORD_CHANGE_PASSWORD_BUTTON";
        public const string APPEAR_FORGOT_PASSWORD_TOKEN_REQUIRED_TEXT = "APPEAR_FORGOT_PASSWORD_TOKEN_REQUIRED_TEXT";
        public const string APPEAR_PASSWORD_REQUIRED_TEXT = "APPEAR_PASSWORD_REQUIRED_TEXT";
        public const string APPEAR_PASSWORD_DONT_MATCH_TEXT = "APPEAR_PASSWORD_DONT_MATCH_TEXT";
        public const string FORGOT_PASSWORD_INVALID_EMAIL_TEXT = "FORGOT_PASSWORD_INVALID_EMAIL_TEXT";
        public const string FORGOT_PASSWORD_CHANGE_PASSWORD_SUCCEED = "FORGOT_PASSWORD_CHANGE_PASSWORD_SUCCEED";
        public const string FORGOT_PASSWORD_TOKEN_SENT_TEXT = "FORGOT_PASSWORD_TOKEN_SENT_TEXT";
        public const string FORGOT_PASSWORD_TOKEN_FAILED_TEXT = "FORGOT_PASSWORD_TOKEN_FAILED_TEXT";
        public const string ERROR_MESSAGE_HEADER = "ERROR_MESSAGE_HEADER";
        public const string WARNING_MESSAGE_HEADER = "WARNING_MESSAGE_HEADER";

        /// <summary>Put in place of the e-mail address in the reset token texts.</summary>
        public const string FORGOT_PASSWORD_EMAIL_KEY = "{email}";
        public const string BTN_TITLE_OK = "OK";
        #endregion

        #region Computers
        /// <summary>Posted with the page's dictionary of connectionKey and customizationId.</summary>
        public const string ConnectToComputerNotification = "ConnectToComputer";
        public const string ApplicationStateChangedName = "ApplicationStateChanged";
        public const string ApplicationStateChanged = "ComputersPageFailed";

        /// <summary>The computers page path used when no customization is saved.</summary>
        public const string DefaultUrl = "/Computers";
        public const string RemoteMethodGet = "GET";

        /// <summary>The folder and file where the customization helper saves the blob infos.</summary>
        public static string ApplicationDataDirectory => Strings.CustomizationsPath;
        public const string BlobInfosFilename = Strings.BlobInfosGenericJson;

        public static string ErrorPageUrl => Api.BaseUrl + "/portal/error";
        #endregion

        #region Notification names
        /// <summary>The language changed: every screen shows its texts again.</summary>
        public const string RELOADTRANSLATIONS = ConfigManager.FinishConfiguration;
        public const string SelectedLanguageChangedName = ConfigManager.FinishConfiguration;
        /// <summary>Posted by the application delegate when the application becomes active or inactive.</summary>
        public const string ApplicationDidBecomeActiveName = "ApplicationIsActive";
        #endregion

        #region Storyboards and identifiers
        public const string MainStoryBoardName = "Main";
        /// <summary>The update window, which downloads, mounts and starts the new version.</summary>
        public const string UpdateWindowControllerIdentifier = "UpdateProgressWindowController";
        #endregion

        #region Permissions page (translation section, keys and the product name placeholder)
        public const string Permissions = "Permissions";
        public const string Placeholder = "{product}";
        public const string WindowTitle = "Review system access";
        public const string AllowedPermitted = "Allowed";
        public const string NotAllowedForPermitted = "Not allowed";
        public const string PermissionInquiryLabelText = "{product} needs your permission to share this screen and take remote control.";
        public const string PermissionsWarningLabelText = "Without these permissions {product} cannot show or control this computer.";
        public const string ScreenRecordingLabelText = "Screen recording";
        public const string AccessibilityLabelText = "Accessibility";
        public const string FullDiskAccessLabelText = "Full disk access";
        public const string SessionRecordingDescriptionLabelText = "Lets {product} show this screen to your supporter.";
        public const string AccessibilityDescriptionLabelText = "Lets {product} move the mouse and type for your supporter.";
        public const string FullDiskAccessDescriptionLabelText = "Lets {product} send and receive files.";
        public const string OpenScreenRecordingButtonTitle = "Open screen recording settings";
        public const string OpenAccessibilityButtonTitle = "Open accessibility settings";
        public const string OpenFullDiskAccessButtonTitle = "Open full disk access settings";
        #endregion

        #region Log texts
        public const string LanguageChange = "The language changed";
        public const string DidBecomeActiveNotificationWasReceived = "The application became active";
        public const string AccessibilityPreferencesButtonClicked = "Open accessibility settings clicked";
        public const string FullDiskAccessButtonClicked = "Open full disk access settings clicked";
        public const string ScreenRecordingPreferencesButtonClicked = "Open screen recording settings clicked";
        #endregion
    }
}
