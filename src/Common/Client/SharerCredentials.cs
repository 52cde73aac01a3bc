using Common.Client.Helpers;
using Common.Client.Models;

namespace Common.Client
{
    /// <summary>
    /// What a supporter types in to reach this computer: its remote-support ID, given by the
    /// service when the computer registers, and the sharer password, generated at the configured
    /// length when first read.
    /// </summary>
    public static class SharerCredentials
    {
        private static string _myPassword;

        public static string MyRemoteSupportId { get; set; } = string.Empty;
        public static string MyPassword
        {
            get => _myPassword ??= Password.Generate(PasswordLength);
            set => _myPassword = value;
        }
        public static int PasswordLength { get; set; } = CustomizationInfo.DefaultPasswordLength;
    }
}
