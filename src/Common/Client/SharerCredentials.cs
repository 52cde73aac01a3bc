using Common.Client.Models;

namespace Common.Client
{
    /// <summary>
    /// What a supporter types in to reach this computer: its remote-support ID, given by the
    /// service when the computer registers, and the sharer password.
    /// </summary>
    public static class SharerCredentials
    {
        public static string MyRemoteSupportId { get; set; } = string.Empty;
        public static string MyPassword { get; set; } = string.Empty;
        public static int PasswordLength { get; set; } = CustomizationInfo.DefaultPasswordLength;
    }
}
