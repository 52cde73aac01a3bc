namespace Common.Client
{
    /// <summary>
    /// Notification names of the customization page. The preview names are the ones the preview
    /// windows observe: the main window's title, the top bar's logo and colour.
    /// </summary>
    public static class NotificationMessages
    {
        /// <summary>Object: the main window's frame (NSValue), posted by MainWindowController.</summary>
        public const string MAIN_WINDOW_MOVED = "MainWindow.DidMove";
        /// <summary>Object: NSNumber, true when the client disk image was downloaded.</summary>
        public const string CLIENT_DOWNLOAD_ENDED = "VersionDmgDownloadFinished";
        public const string NEW_CIRCLE_RADIUS = "NewCircleRadius";

        /// <summary>Object: the name (NSString).</summary>
        public const string DOWNLOAD_CLIENT_NAME_MODIFIED = "PreviewRSIdChanged";
        /// <summary>Object: the subtitle (NSString).</summary>
        public const string DOWNLOAD_CLIENT_SUBTITLE_MODIFIED = "CustomSubtitleChanged";
        /// <summary>Object: the colour (NSColor).</summary>
        public const string DOWNLOAD_CLIENT_COLOR_MODIFIED = TopbarSharerMessage.ChangeLogoColor;
        /// <summary>Object: the logo file's URL (NSString).</summary>
        public const string DOWNLOAD_CLIENT_LOGO_URL_MODIFIED = TopbarSharerMessage.ChangeLogoImage;
        /// <summary>Object: the password length (NSNumber).</summary>
        public const string DOWNLOAD_CLIENT_RADIUS_MODIFIED = "GeneratedPasswordLengthChanged";

        /// <summary>The branded client is a gzip-compressed tar archive.</summary>
        public const string CUSTOM_CLIENT_FILE_EXTENSION = ".tgz";
    }
}
