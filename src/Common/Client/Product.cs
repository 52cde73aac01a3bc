using System;
using System.IO;
using System.Threading.Tasks;
using Common.Client.Settings;
using Serilog;

namespace Common.Client
{
    /// <summary>
    /// The product as shown to the user (name, subtitle, logo, buy-now page, trial length) and
    /// its version, which the update check compares with the one the service offers.
    /// </summary>
    public static class Product
    {
        private const string DefaultName = "Remote Support";
        private static string _urlBuyNow;

        public const int TrialDurationDays = 14;

        /// <summary>Posted when the language changed, so every screen shows its texts again.</summary>
        public const string languageChangedNotificationString = ConfigManager.FinishConfiguration;

        public static string Name { get; set; } = DefaultName;
        public static string Subtitle { get; set; } = string.Empty;
        /// <summary>The customization's logo image, or null for the bundled one.</summary>
        public static object Logo { get; set; }
        public static string LogoPath { get; set; }

        public static bool IsRebranded => Name != DefaultName;

        public static string CurrentVersion => typeof(Product).Assembly.GetName().Version.ToString(3);

        /// <summary>Paths of the computers page of the web portal.</summary>
        public const string VPNConnectComputersViewPath = "/Computers";
        public const string VPNConnectDefaultViewPath = "/Index";

        public static string DefaultUrlBuyNow => GlobalSettings.ApiBaseUrl.TrimEnd('/') + "/portal/buy";

        public static string UrlBuyNow
        {
            get => _urlBuyNow ?? DefaultUrlBuyNow;
            set => _urlBuyNow = value;
        }

        /// <summary>
        /// Asks the service which version it offers; true when that version is newer than this
        /// one. newVersion is the offered version, or the current one when the service cannot be
        /// reached.
        /// </summary>
        public static bool IsUpdateNeeded(out string newVersion)
        {
            newVersion = CurrentVersion;
            string offered = (string)Task.Run(() => UserClient.GetVersionInfoAsync(CurrentVersion)).Result?["version"];
            if (string.IsNullOrEmpty(offered))
                return false;
            newVersion = offered;
            if (!Version.TryParse(offered, out var offeredVersion))
            {
                Log.Warning("The service offers an unreadable version {Version}", offered);
                return false;
            }
            return Normalize(offeredVersion) > Normalize(Version.Parse(CurrentVersion));
        }

        /// <summary>
        /// Downloads the disk image of the version the service offers into the temporary folder.
        /// </summary>
        public static bool DownloadNewVersionDmgFile(out string dmgFilePath, out string error)
        {
            dmgFilePath = string.Empty;
            string url = (string)Task.Run(() => UserClient.GetVersionInfoAsync(CurrentVersion)).Result?["downloadUrl"];
            if (string.IsNullOrEmpty(url))
            {
                error = "The service gave no disk image to download";
                return false;
            }
            byte[] content = Task.Run(() => UserClient.DownloadAsync(url)).Result;
            if (content == null)
            {
                error = "The disk image could not be downloaded from " + url;
                return false;
            }
            dmgFilePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath));
            File.WriteAllBytes(dmgFilePath, content);
            error = string.Empty;
            return true;
        }

        /// <summary>Fills missing parts with 0, so 1.2 and 1.2.0.0 compare equal.</summary>
        private static Version Normalize(Version version) =>
            new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
    }
}
