namespace Common.Client
{
    /// <summary>
    /// Texts of the connection statistics window: its translation section, keys (their own default
    /// texts), separators and formats.
    /// </summary>
    public static class ClientEntryPoint
    {
        public const string mM = "Statistics";
        public const string cx = "Relay";
        public const string cE = "Latency";
        public const string cF = "ms";
        public const string cH = "Frames";
        public const string cG = "Downloaded";
        public const string cI = "Uploaded";
        public const string cJ = "Download speed";
        public const string cK = "Upload speed";
        public const string cL = "Direct connection";
        public const string bW = ": ";
        public const string bY = ": ";
        /// <summary>Label, average latency, unit.</summary>
        public const string cy = "{0}: {1} {2}";
        /// <summary>Label, yes or no.</summary>
        public const string cz = "{0}: {1}";
    }
}
