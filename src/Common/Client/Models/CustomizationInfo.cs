using System.Collections.Generic;
using Common.Models;

namespace Common.Client.Models
{
    /// <summary>
    /// Branding of a customized client as the service stores it: name, subtitle, logo, main
    /// colour, buy-now link and sharer password rules.
    /// </summary>
    public class CustomizationInfo
    {
        public const int DefaultPasswordLength = 6;
        public const bool DefaultIsPasswordPersistent = false;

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
        /// <summary>The kinds a password may hold; null for the defaults.</summary>
        public Dictionary<PasswordElement, bool> PasswordCanContain { get; set; }
        /// <summary>The kinds a password holds at least once; null for none.</summary>
        public Dictionary<PasswordElement, bool> PasswordMustContainAtLeast { get; set; }
    }
}
