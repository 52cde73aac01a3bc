using Common.Client;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Names used by the registration page: notification names and the objects they carry, the
    /// sections and keys of the translation file, the service's error types and log texts.
    /// </summary>
    public static class Globals
    {
        public const string LanguageChangedNotification = Constants.LANGUAGE_CHANGED;
        /// <summary>Object: the identifier of the account tab to select (NSString).</summary>
        public const string DidReceiveNavigationRequestNotification = DisplayPageMessage.RequestButtonPage;
        /// <summary>Object: the identifier of the main tab to select (NSString).</summary>
        public const string DidReceiveLoginSuccessRequestNotification = DisplayPageMessage.RequestChildPage;
        public const string KeyNavigateToMainViewController = DisplayPageMessage.SessionsPageBody;

        public const string TranslationCategory = "RegisterView";
        public const string CommonTranslationCategory = "Common";

        public const string KeyEmail = "Email";
        public const string KeyPassword = "Password";
        public const string KeyDisplayName = "DisplayName";
        public const string KeyIHaveSubscriptionKey = "IHaveSubscriptionKey";
        public const string KeySubscriptionKey = "SubscriptionKey";
        public const string KeyAlreadyHaveAnAccount = "AlreadyHaveAnAccount";
        /// <summary>Also the identifier of the account tab that holds the registration page.</summary>
        public const string KeyRegister = DisplayPageMessage.RequestRegisterPage;
        public const string KeyRegisterAccount = DisplayPageMessage.RequestRegisterPage;
        /// <summary>Also the identifier of the account tab that holds the log-in page.</summary>
        public const string KeyLogin = DisplayPageMessage.RequestLogInPage;
        public const string KeyInvalidEmailAddress = "InvalidEmailAddress";
        public const string KeyInvalidEmptyPassword = "InvalidEmptyPassword";
        public const string KeyActivateThisPcByAdmin = "ActivateThisPcByAdmin";
        public const string KeyInvalidMailOrPasswordWithoutRegister = "InvalidMailOrPasswordWithoutRegister";
        /// <summary>Put in place of the register action in the KeyInvalidMailOrPasswordWithoutRegister text.</summary>
        public const string KeyXX = "XX";
        public const string KeyAuthenticationFailed = "AuthenticationFailed";
        public const string KeyTryAgainWithAnotherSubscriptionKey = "TryAgainWithAnotherSubscriptionKey";
        public const string KeyRegistrationNotSuccessful = "RegistrationNotSuccessful";
        public const string KeyError = "ERROR";
        public const string KeyOkButton = "OK";
        public const string KeyOk = "OK";

        /// <summary>The service's error type for a subscription key it does not accept.</summary>
        public const string KeyInvalidCodeTypeId = "InvalidCode";

        public const string NotificationMessageReceived = "Language changed";
        public const string LoginButtonWasClicked = "Register page: login button clicked";
        public const string RegisterButtonWasClicked = "Register page: register button clicked";
        public const string SubscriptionKeyWasClicked = "Register page: subscription key check box clicked";
    }
}
