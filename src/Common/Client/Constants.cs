namespace Common.Client
{
    /// <summary>
    /// Names shared by the client's screens: nib and class names, notification names, the
    /// sections and keys of the translation file, and log texts.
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
    }
}
