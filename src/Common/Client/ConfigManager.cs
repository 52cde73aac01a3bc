namespace Common.Client
{
    /// <summary>
    /// Configuration change notification: posted when the language or another setting changed,
    /// so every screen shows its texts again.
    /// </summary>
    public static class ConfigManager
    {
        public const string FinishConfiguration = "SyncUITranslations";
    }
}
