using Common.Client;

namespace Common
{
    /// <summary>
    /// Names of the older customization page: its notifications (the same as the newer page's),
    /// storyboard scenes, log texts and confirmation dialog texts; log texts of the licence page.
    /// </summary>
    public static class Constants
    {
        public const string NOTIFICATIONCENTER_KEY_PASS_PRODUCT_NAME = NotificationMessages.DOWNLOAD_CLIENT_NAME_MODIFIED;
        public const string NOTIFICATIONCENTER_KEY_PASS_SUBTITLE = NotificationMessages.DOWNLOAD_CLIENT_SUBTITLE_MODIFIED;
        public const string NOTIFICATIONCENTER_KEY_PASS_COLORWELLCOLOR = NotificationMessages.DOWNLOAD_CLIENT_COLOR_MODIFIED;
        public const string NOTIFICATIONCENTER_KEY_PASS_LOGOPATHCONTROLWIDGET = NotificationMessages.DOWNLOAD_CLIENT_LOGO_URL_MODIFIED;
        public const string NOTIFICATIONCENTER_KEY_PASS_CHARACTERSSTEPPER = NotificationMessages.DOWNLOAD_CLIENT_RADIUS_MODIFIED;

        public const string STORYBOARD_MAIN_NAME = Dependency.RemoteSupportMacStoryboard;
        public const string WINDOW_CONTROLLER_CLIENT_EXPERT_MODE_ID = Dependency.RemoteSupportMacDownloadClientExpert;
        public const string WINDOW_CONTROLLER_CLIENT_ID = Dependency.RemoteSupportMacDownloadClientLight;
        public const string WINDOW_CONTROLLER_CLIENT_ADVANCED_MODE_ID = "AdvancedPasswordWindowController";
        public const string SEGUE_DISPLAY_DOWNLOAD_CLIENT_WINDOW_ID = "DisplayDownloadClientWindowSegue";

        public const string LABEL_SETTING_WINDOW_POSITION = "The preview window could not be placed";
        public const string LABEL_NOTIFICATION_OBJECT_NOT_VALID = "The notification came without the data it needs";
        public const string LABEL_WINDOW_CONTROLLER_NOT_AVAILABLE = "The preview window is not available";
        public const string LABEL_ENTER = "[ENTER]";
        public const string LABEL_LICENSE_UPDATED = "The licence was updated";
        public const string LABEL_CONFIRMATIONDIALOG_BUTTON_OK = "Confirmation: OK";
        public const string LABEL_CONFIRMATIONDIALOG_BUTTON_CANCEL = "Confirmation: Cancel";

        public const string CONFERMATION_DIALOG_MODAL_CHANGED_TITLE = "The customization has changed";
        public const string CONFERMATION_DIALOG_GENERATE_OVERWRITE_FILE_MESSAGE = "Generating the client overwrites the file of the same name. Continue?";
        /// <summary>The number of buttons: OK and Cancel.</summary>
        public const int CONFERMATION_DIALOG_CONFERMATION_DIALOG_STYLE_OK_AND_CANCEL = 2;
        public const string BUTTON_OK_TEXT = "OK";
        public const string BUTTON_CANCEL_TEXT = "Cancel";

        /// <summary>The response NSAlert.RunModal gives for that button: 1000 for the first.</summary>
        public static nint MapToMacNSAlertStyle(AlertButtonReturnType button) => 1000 + (int)button;
    }
}
