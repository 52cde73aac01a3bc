namespace RemoteSupport.Mac
{
    /// <summary>
    /// Names of the notifications posted between windows.
    /// </summary>
    public static class NotificationsNames
    {
        public const string VersionDmgDownloadFinished = "VersionDmgDownloadFinished";
    }
}
