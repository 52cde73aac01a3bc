namespace Common.Client
{
    /// <summary>
    /// Notification names that restyle the top bar while a customization is previewed.
    /// </summary>
    public static class TopbarSharerMessage
    {
        /// <summary>Object: the URL of the new logo file (NSString).</summary>
        public const string ChangeLogoImage = "ChangeLogoImage";

        /// <summary>Object: the new main colour (NSColor).</summary>
        public const string ChangeLogoColor = "ChangeLogoColor";

        public const string EventObjectNullException = "The notification came without the object it needs";
    }
}
