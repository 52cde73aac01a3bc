namespace Common.Client.Settings
{
    /// <summary>
    /// Settings of the remote screen's video.
    /// </summary>
    public static class VideoSettings
    {
        /// <summary>Mouse positions sent per second while the mouse moves over the remote screen.</summary>
        public static int ViewerMousePositionCaptureRate { get; set; } = 30;
    }
}
