namespace Common.Client
{
    /// <summary>
    /// Keys of the translation file for the texts of the main window's top bar.
    /// </summary>
    public static class LangKeys
    {
        public const string SessionDisconnected = "RS_SESSION_DISCONNECTED";
        public const string RemoteSupportDisallowed = "RS_REMOTE_SUPPORT_DISALLOWED";
        public const string SignIn = "RS_SIGN_IN";
        public const string YourInformation = "RS_YOUR_INFORMATION";
        public const string SignOut = "RS_SIGN_OUT";
        public const string BuyNow = "RS_BUY_NOW";
        public const string SubscriptionUserCountStatus = "RS_SUBSCRIPTION_USER_COUNT_STATUS";
        public const string UserCountStatus = "RS_USER_COUNT_STATUS";
        public const string TrialNotStarted = "RS_TRIAL_NOT_STARTED";
        public const string TrialTimeRemaining = "RS_TRIAL_TIME_REMAINING";
        public const string TrialExpired = "RS_TRIAL_EXPIRED";

        /// <summary>
        /// Not a key: the format of the day count put in place of FormatKeys.Days in the
        /// TrialTimeRemaining text.
        /// </summary>
        public const string TrialDaysRemaining = "{0}";
    }
}
