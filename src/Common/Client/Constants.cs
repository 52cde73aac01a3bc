namespace Common.Client
{
    /// <summary>
    /// Names shared by the client's screens: notification names and log texts.
    /// </summary>
    public static class Constants
    {
        #region Share your screen
        /// <summary>Opens the sharer window; object: an optional delay in milliseconds (NSNumber).</summary>
        public const string startSharerNotification = "StartSharer";
        public const string languageChangedNotification = ConfigManager.FinishConfiguration;
        /// <summary>Object: the new main colour (NSColor), as for the main window's top bar.</summary>
        public const string mainColorChangedNotification = TopbarSharerMessage.ChangeLogoColor;
        /// <summary>Object: the new length of generated passwords (NSNumber).</summary>
        public const string generatedPasswordLengthChangedNotification = "GeneratedPasswordLengthChanged";
        /// <summary>Object: the new subtitle (NSString); an empty one hides it.</summary>
        public const string customSubtitleChangedNotification = "CustomSubtitleChanged";
        public const string nullParameterError = TopbarSharerMessage.EventObjectNullException;
        #endregion
    }
}
