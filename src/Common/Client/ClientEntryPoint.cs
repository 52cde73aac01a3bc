namespace Common.Client
{
    /// <summary>
    /// Texts of the connection statistics window: its translation section, keys (their own default
    /// texts), separators and formats.
    /// </summary>
    public static class ClientEntryPoint
    {
        public const string SectionName = "Statistics";
        public const string RelayKey = "Relay";
        public const string LatencyKey = "Latency";
        public const string LatencyUnitKey = "ms";
        public const string FramesKey = "Frames";
        public const string DownloadedKey = "Downloaded";
        public const string UploadedKey = "Uploaded";
        public const string DownloadSpeedKey = "Download speed";
        public const string UploadSpeedKey = "Upload speed";
        public const string DirectConnectionKey = "Direct connection";
        public const string LabelSeparator = ": ";
        public const string DataLabelSeparator = ": ";
        /// <summary>Label, average latency, unit.</summary>
        public const string LatencyFormat = "{0}: {1} {2}";
        /// <summary>Label, yes or no.</summary>
        public const string DirectConnectionFormat = "{0}: {1}";
    }
}
