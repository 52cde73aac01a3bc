using Common.Client;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Names of the notifications posted between windows.
    /// </summary>
    public static class NotificationsNames
    {
        public const string VersionDmgDownloadFinished = "VersionDmgDownloadFinished";

        /// <summary>
        /// The sharer's status: the reason sharing is refused (NSString), or none when it is
        /// allowed. The same notification as the main window's status.
        /// </summary>
        public const string SharerStatus = MessageName.MsgChangedReasonForSharerStatus;
        public const string StartSharingDelegateLaunchFinish = MessageName.MsgChangedReasonForSharerStatus;

        /// <summary>Object: the URL of the new logo file (NSString), as for the main window's logo.</summary>
        public const string ImageLogoDblClick = TopbarSharerMessage.ChangeLogoImage;
    }
}
