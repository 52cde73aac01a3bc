namespace Common.Client
{
    /// <summary>
    /// Notification names, storyboard names and identifiers, translation sections and keys, and
    /// log texts shared by the screens.
    /// </summary>
    public static class Constants
    {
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
