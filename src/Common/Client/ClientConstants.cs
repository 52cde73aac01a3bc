namespace Common.Client
{
    /// <summary>
    /// Log texts, translation sections and keys of the customization page (the keys are also the
    /// default texts).
    /// </summary>
    public static class ClientConstants
    {
        public const string LogWindowReferenceIsNull = "The preview window is not available";
        public const string LogHandleClientDownloadEnded = "The client download ended";
        public const string LogNotificationWithoutNecessaryData = "The notification came without the data it needs";
        public const string LogCreateCustomExeWithoutRequest = "No customization was requested";
        public const string LogExeGenerationButtonClicked = "Generate client clicked";
        public const string LogCouldNotSaveCustomizationInFile = "The customization choices could not be saved";
        public const string LogOnInputTextChanged = "Customization input changed";

        public const string NotificationTitle = "Notification";
        public const string ApplicationName = "Customization";
        public const string ErrorDuringCustomExeCreation = "The branded client could not be created.";
        public const string SwitchEnglishPlease = "Please switch the language to English and try again.";
        public const string ChooseLogoLabel = "Logo";
        public const string ChooseNameLabel = "Name";
        public const string ChooseColorLabel = "Colour";
        public const string ChooseTheClientModeLabel = "Mode";
        public const string ExpertModeLabel = "Expert";
        public const string LiteModeLabel = "Lite";
        public const string ChoosePreferencesLabel = "Password";
        public const string ChooseTheAmountOfCharacters = "Characters";
        public const string IsPersistent = "Keep the same password";
        public const string GenerateClientButtonLabel = "Generate client";
        public const string ChooseBuyNowLinkLabel = "Buy now link";
        public const string ChooseSubtitle = "Subtitle";
        public const string ChoosePlaceholder = "Choose a logo";
        public const string AlertCancelButton = "Cancel";
    }
}
