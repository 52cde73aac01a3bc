namespace Common.Client
{
    /// <summary>
    /// Notification names that ask for a page of the main window, and the tab identifiers they
    /// carry as object.
    /// </summary>
    public static class DisplayPageMessage
    {
        /// <summary>Selects the main tab whose identifier is the object (observed by MainTabViewController).</summary>
        public const string RequestChildPage = "SyncUITabChanged";

        /// <summary>Selects the account tab whose identifier is the object (the account tabs' switch notification).</summary>
        public const string RequestButtonPage = "SwitchToRegister";

        public const string MainPageBody = "Account";
        public const string SessionsPageBody = "Sessions";

        public const string RequestRegisterPage = "Register";
        public const string RequestLogInPage = "LogInViewController";
        public const string RequestYourInformationPage = "EditYourInformation";

        /// <summary>Posted once the user's information has been checked again.</summary>
        public const string FinishUserInformationCheck = "FinishUserInformationCheck";
    }
}
