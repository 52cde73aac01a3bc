namespace Common.Client
{
    /// <summary>
    /// Translation sections and keys of the advanced password dialog (the keys are also the
    /// default texts), and the notification names it uses.
    /// </summary>
    public static class Translations
    {
        public const string LanguageChanged = "SyncUITranslations";
        public const string AdvancedPasswordClosed = "AdvancedPasswordClosed";
        public const string LanguageChangeReceived = "Language change received";

        public const string SystemPwMaintenance = "System password maintenance";
        public const string PwCanContain = "Passwords can contain";
        public const string PwMustContain = "Passwords must contain at least";
        public const string PersistentPasswordPlaceholder = "Keep the same password";
        public const string Save = "Save";
        public const string Preview = "Preview";
    }
}
