namespace Common
{
    /// <summary>
    /// Log texts of the licence page.
    /// </summary>
    public static class Constants
    {
        public const string LABEL_LICENSE_UPDATED = "The licence was updated";
        public const string LABEL_ENTER = "The subscription expired";
    }
}
