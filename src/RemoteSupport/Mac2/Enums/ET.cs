namespace RemoteSupport.Mac2.Enums
{
    /// <summary>
    /// Translation sections and keys of the licence page. A key is also the default text.
    /// </summary>
    public static class ET
    {
        #region Sections
        public const string SubscriptionTab = "SubscriptionTab";
        public const string LoginTab = "LoginTab";
        #endregion

        #region Keys
        public const string BuyNowButtonText = "Buy now";
        public const string UpdateButtonText = "Update";
        public const string ActivateButtonText = "Activate";
        public const string AmountUsersAllowed = "Subscription for {users} users";
        public const string YourSubscriptionExpires = "Your subscription expires on {date}";
        public const string YourSubscriptionWillExpire = "Your subscription will expire soon:";
        public const string YourSubscriptionExpired = "Your subscription expired on";
        public const string ExpiredLicense = "Your subscription for {users} users has expired.";
        public const string ClickBuyNowPassphrase = "Click Buy now to renew it.";
        public const string TryItOut = "Try it out!";
        public const string StartTrialIfNotClicked = "The trial starts with your first session.";
        public const string TrialRemaining = "Trial version, {days} days left";
        public const string TrialHasExpired = "Your trial has expired.";
        public const string SubscriptionKeyNotValid = "This subscription key is not valid:";
        public const string PleaseEnterUserPasswordForSubscription = "Please log in to activate a subscription key.";
        public const string subscription_key = "Subscription key:";
        public const string LoginButtonLoadingText = "Please wait...";
        #endregion
    }
}
