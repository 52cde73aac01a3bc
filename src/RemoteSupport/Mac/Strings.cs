using System;
using System.IO;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Paths, file and attribute names, notification names and log message templates of the
    /// program.
    /// </summary>
    public static class Strings
    {
        public const string empty = "";

        #region Paths and names
        /// <summary>Cache of the downloaded customization and its logo.</summary>
        public static readonly string CustomizationsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "RemoteSupport", "Customizations");
        public const string CustomizationsGenericJson = "customization.json";
        public const string BlobInfosGenericJson = "blob-infos.json";
        /// <summary>Extended attribute of the application bundle that holds its customization id.</summary>
        public const string CustomizationGuidAttributeName = "user.RemoteSupport.CustomizationId";
        /// <summary>One level up: twice from Contents/MacOS gives the application bundle.</summary>
        public const string ContentsMacOSFolderName = "..";
        public const string AppBundleExtension = ".app";
        public const string VolumesFolderPath = "/Volumes";
        public static readonly string _bin_tar = HostTool("/bin/tar");
        public const string _usr_bin_ditto = "/usr/bin/ditto";
        public static readonly string _usr_bin_hdiutil = HostTool("/usr/bin/hdiutil");
        public const string Common_Client_Product_Name = "Remote Support";
        /// <summary>A file only readable with full disk access.</summary>
        public static readonly string SupportFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library", "Application Support", "com.apple.TCC", "TCC.db");
        #endregion

        #region Permissions
        public const string nsnotification_PermissionStatusChanged = "UpdatePermissions";
        /// <summary>The language-change notification, the one the main window's tabs observe.</summary>
        public const string nsnotification_LanguageChanged = "SyncUITranslations";
        public const string WebserviceKey_PresenterScreenRecordingOption = "PresenterScreenRecordingOption";
        public const string WebserviceKey_PresenterRemoteControlPermission = "PresenterRemoteControlPermission";
        public const string WebserviceKey_PresenterFullAppFileAccessPermission = "PresenterFullAppFileAccessPermission";
        public const string NsoptionKey_trusted_prompt = "AXTrustedCheckOptionPrompt";
        public const string url_apple_fda = "x-apple.systempreferences:com.apple.preference.security?Privacy_AllFiles";
        public const string url_apple_recording = "x-apple.systempreferences:com.apple.preference.security?Privacy_ScreenCapture";
        #endregion

        #region Download window texts (section and default texts for Lang)
        public const string Section = "Download";
        public const string Downloading = "Downloading MacApp";
        public const string Waitdownload = "Please wait while the new version downloads...";
        #endregion

        #region Viewer window: notification names (posted and observed on the window's own center)
        public const string CaptureUACButtonChangedStateNotificationName = "CaptureUACButtonChangedState";
        public const string CaptureUACButtonClickedName = "CaptureUACButtonClicked";
        public const string ChangeViewerMonitorButtonClickedName = "ChangeViewerMonitorButtonClicked";
        public const string ConnectedStatusChangedNotificationName = "ConnectedStatusChanged";
        public const string EnableClipboardSynchronizationNotificationName = "EnableClipboardSynchronization";
        public const string EnableP2PName = "EnableP2P";
        public const string ScreenshotNotificationName = "Screenshot";
        public const string SendCommandRequestedName = "SendCommandRequested";
        public const string SendTextThroughClipboardName = "SendTextThroughClipboard";
        public const string SharerOSChangedNotificationName = "SharerOSChanged";
        public const string SniffGuiSettingName = "SniffGuiSetting";
        public const string UpdateBandwidthSettingName = "UpdateBandwidthSetting";
        public const string UploadFileRequestedName = "UploadFileRequested";
        public const string VideoRecordingStateChangedNotificationName = "VideoRecordingStateChanged";
        /// <summary>Panel name posted with Chat.ChatControllerRequestSwitchPanelNotificationName.</summary>
        public const string InformationPanel = "InformationPanel";
        #endregion

        #region Viewer window: image names
        public const string SettingsToolsWindowsImageName = "SettingsToolsWindows";
        public const string SettingsToolsLinuxImageName = "SettingsToolsLinux";
        public const string StopRecordingImageName = "StopRecording";
        public const string ResumeRecordingImageName = "ResumeRecording";
        public const string VideoRecordingImageName = "VideoRecording";
        #endregion

        #region Viewer window: translation keys (their own default texts)
        public const string SendCommandToWindows = "Send Ctrl+Alt+Del";
        public const string SendCommandToLinux = "Send Ctrl+Alt+Del to Linux";
        public const string LockRemoteScreen = "Lock the remote screen";
        public const string OpenWindowsTM = "Open the task manager";
        public const string OpenWindowsFilesManager = "Open the file explorer";
        public const string OpenControlPanel = "Open the control panel";
        public const string UninstallApplications = "Uninstall applications";
        public const string OpenWindowsProgramsAndFeatures = "Open programs and features";
        public const string OpenWindowsAddRemovePage = "Open add or remove programs";
        public const string DisableDevices = "Disable devices";
        public const string OpenTerminal = "Open a terminal";
        public const string FilterUac = "Filter UAC screens";
        public const string CaptureUac = "Capture UAC screens";
        public const string EnableP2P = "Peer-to-peer connection";
        public const string TitleUsefulTools = "Useful tools";
        public const string StartRecordingText = "Start recording";
        public const string ScreenShotText = "Take a screenshot";
        public const string StartOverRecordingText = "Record again";
        public const string ResumeRecordingText = "Resume recording";
        public const string CancelRecordingText = "Cancel recording";
        public const string UploadFile = "Upload files";
        public const string EnableClipboard = "Synchronize the clipboard";
        public const string DisableClipboard = "Stop synchronizing the clipboard";
        public const string OpenMenuText = "Send a command";
        public const string ViewComputerInformationText = "Computer information";
        public const string OpenChatText = "Open the chat";
        public const string ExitChatText = "Close the chat";
        public const string ExitComputerInformationText = "Close the computer information";

        /// <summary>Translation sections.</summary>
        public static class Categories
        {
            public const string Common = "Common";
            public const string Viewer = "Viewer";
        }

        /// <summary>Settings menu: its section and keys.</summary>
        public static class Settings
        {
            public const string Section = "Settings";
            public const string BasedOnBandWidth = "Video quality";
            public const string High1440P = "High 1440p";
            public const string High1080P = "High 1080p";
            public const string High720P = "High 720p";
            public const string Medium1440P = "Medium 1440p";
            public const string Medium1080P = "Medium 1080p";
            public const string Medium720P = "Medium 720p";
            public const string CaptureUac = "Capture UAC screens";
            public const string Title = "Settings";
            public const string ChangeMonitor = "Change monitor";
        }

        public static class Chat
        {
            public const string ChatControllerRequestSwitchPanelNotificationName = "ChatControllerRequestSwitchPanel";
            public const string ChatPanel = "ChatPanel";
        }
        #endregion

        #region Chat lines (HTML read into an attributed string)
        public const string NSDictionary_ChatLine_key = "DocumentType";
        public const string NSDictionary_ChatLine_value = "NSHTML";
        /// <summary>Time, then user name.</summary>
        public const string _printfunc_f_s = "{0} {1}";
        public const string chat_hour_format = "HH:mm";
        public const string _strong_open_tag = "<strong>";
        public const string _strong_close_tag = "</strong>";
        public const string chat_username_message_separator = ": ";
        public const string chat_end_of_line_separator = "<br>";
        public const string chat_rgb = "rgb({0},{1},{2})";
        /// <summary>Colour, font size in pixels, then the line.</summary>
        public const string printf_span_color_font_message = "<span style=\"color:{0};font-size:{1}px\">{2}</span>";
        public const string chat_http_url_regex = @"(https?://[^\s<]+)";
        public const string http_a_tag_link = "<a href=\"$1\">$1</a>";
        public const string chat_email_regex = @"(?<![/\w.+-])([\w.+-]+@[\w-]+\.[\w.-]+)";
        public const string email_a_tag_link = "<a href=\"mailto:$1\">$1</a>";
        #endregion

        #region Advanced tab labels (keys and default texts in the same section)
        public const string General = "General";
        public const string Unattended = "Unattended";
        public const string ReportingTab = "Reporting";
        public const string ComputerInformation = "Computer information";
        public const string CustomizationTab = "Customization";
        #endregion

        #region Lite window texts (sections and default texts for Lang)
        public const string nib_LiteMainTabViewController_name = "LiteMainTabViewController";
        public const string lang_SessionsButton = "LoginView";
        public const string lbl_LiteMainTabViewController_Sessions_Handle = "Sessions";
        public const string lang_Settings = "General";
        public const string lbl_LiteMainTabViewController_Settings_Handle = "Settings";
        public const string ErrorSection = "Errors";
        public const string SessionStatus = "Disconnected";
        public const string SessionStatusError = "Remote Support is disallowed since ";
        public const string Connection = "Connection";
        public const string Colon = ": ";
        public const string ColonSpace = ": ";
        public const string ChooseLanguage = "Language";
        public const string YourVersionIs = "Your version is";
        public const string InstallAutomatically = "Install new updates automatically";
        public const string UpdateSearch = "You have the latest version";
        public const string NewVersionAvailable = "A new version is available";
        public const string Version = "Version";
        public const string ShowDetails = "Update";
        public const string Checked = "ON";
        public const string Unchecked = "OFF";
        #endregion

        #region Log messages
        public const string serilog_app_language_changed = "The language has changed";
        public const string InstallNewUpdatesCheckedChanged_ = "Install new updates automatically: ";
        public const string serilog_info_booting_customization_download = "The cached customization {CachedCustomizationId} is not {CustomizationId}; downloading it";
        public const string serilog_file_updated = "The customization file will be updated";
        public const string serilog_file_not_need_update = "The customization file is up to date";
        public const string serilog_file_customized_exists = "Using the cached customization file";
        public const string serilog_file_not_customized = "This copy is not customized";
        public const string serilog_komunikator_client_begin_request_customization_info = "Requesting customization {CustomizationId}";
        public const string serilog_komunikator_client_failed_request_customization_info = "Failed to get customization {0}";
        public const string serilog_wait_for_customization_load = "Waiting up to {0} seconds for the customization";
        public const string serilog_customization_load_success = "Customization loaded";
        public const string serilog_customization_load_failed = "The customization did not load in time";
        public const string err_tar_zip_path = "Failed to pack {0} into {1}";
        public const string err_tmp_path_not_found_update_customization = "The client to customize was not found at {Path}";
        public const string err_unzip_path = "Failed to copy {0} to {1}";
        public const string ErrorDownloadingLastDmg = "Failed to download the new version's disk image: ";
        public const string error_generate_customization_cannot_mount_dmg = "The client disk image could not be mounted to build the customized client";
        #endregion

        /// <summary>
        /// The macOS tool at path, or the stand-in of the same name in the folder that the
        /// RS_HOST_TOOLS environment variable names, when it holds one.
        /// </summary>
        private static string HostTool(string path)
        {
            string folder = Environment.GetEnvironmentVariable("RS_HOST_TOOLS");
            string standIn = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, Path.GetFileName(path));
            return standIn != null && File.Exists(standIn) ? standIn : path;
        }
    }
}
