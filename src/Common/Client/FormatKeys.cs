namespace Common.Client
{
    /// <summary>
    /// Placeholders inside translated texts that the code replaces with a value.
    /// </summary>
    public static class FormatKeys
    {
        public const string Count = "{0}";
        public const string Days = "{0}";
    }
}
