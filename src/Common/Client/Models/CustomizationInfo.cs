namespace Common.Client.Models
{
    /// <summary>
    /// Branding of a customized client as the service stores it: name, subtitle, logo, main
    /// colour, buy-now link and sharer password rules.
    /// </summary>
    public class CustomizationInfo
    {
        public const int DefaultPasswordLength = 6;

        public string Name { get; set; }
        public string Subtitle { get; set; }
        public string LogoUrl { get; set; }
        public string BuyNowLink { get; set; }
        public bool FullMode { get; set; }
        public bool IsColorConfigured { get; set; }
        public int ColorR { get; set; }
        public int ColorG { get; set; }
        public int ColorB { get; set; }
        public int PasswordLength { get; set; } = DefaultPasswordLength;
        public bool IsPasswordPersistent { get; set; }
    }
}
