namespace RemoteSupport.Mac.Objects
{
    /// <summary>
    /// Notification names, placeholders, image names, separators and the key pattern of the
    /// licence page.
    /// </summary>
    public static class C
    {
        #region Notification names
        /// <summary>The computer's registration (and so its trial state) arrived from the service.</summary>
        public const string SubscriptionInfoChanged = "MyRSIdChanged";
        public const string SubscriptionKeyActivated = "SubscriptionKeyActivated";
        public const string SubscriptionInfoChangedLogMessage = "The subscription information changed";
        public const string SubscriptionKeyActivatedLogMessage = "A subscription key was activated";
        #endregion

        #region Key equivalents
        public const string NoneLowerCase = "none";
        public const string Backspace = "\b";
        #endregion

        #region Placeholders and formats
        public const string UsersAllowedPlaceholder = "{users}";
        public const string SubscriptionExpirationDatePlaceholder = "{date}";
        public const string TrialRemainingDaysPlaceholder = "{days}";
        public const string TrialRemainingDaysFormat = "{0}";
        #endregion

        #region Images
        public const string SubscriptionActiveImage = "SubscriptionActive";
        public const string SubscriptionWarningImage = "SubscriptionWarning";
        public const string SubscriptionExpiredImage = "SubscriptionExpired";
        #endregion

        #region Separators
        public const string NewLine = "\n";
        public const string Tab = "\t";
        public const string CarriageReturn = "\n";
        public const string LineBreak = "\n";
        #endregion

        /// <summary>A subscription key: five groups of five letters or digits, joined by dashes.</summary>
        public const string SubscriptionKeyRegex = "^[A-Z0-9]{5}(-[A-Z0-9]{5}){4}$";
        public const string OK = "OK";
    }
}
