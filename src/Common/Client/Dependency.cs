namespace Common.Client
{
    /// <summary>
    /// The storyboard scenes the customization page shows as its live preview: the program's own
    /// main window and lite window.
    /// </summary>
    public static class Dependency
    {
        public const string RemoteSupportMacStoryboard = "Main";
        public const string RemoteSupportMacDownloadClientExpert = "SharerWindowController";
        public const string RemoteSupportMacDownloadClientLight = "SmallSharerWindowController";
    }
}
