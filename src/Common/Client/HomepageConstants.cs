namespace Common.Client
{
    /// <summary>
    /// Names of the images shown on the main window's top bar.
    /// </summary>
    public static class HomepageConstants
    {
        public const string AccountImageName = "Account";
        public const string DefaultLogoImageName = "Logo";
    }
}
