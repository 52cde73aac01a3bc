namespace RemoteSupport.Mac.Resources
{
    /// <summary>
    /// Texts of the viewer window that are posted with its notifications.
    /// </summary>
    public static class Strings
    {
        public const string StartRecordingText = "Start recording";
        public const string StopRecordingText = "Stop recording";
        public const string ResumeRecordingText = "Resume recording";
        public const string UploadFilesWindowTitle = "Upload files";
    }
}
