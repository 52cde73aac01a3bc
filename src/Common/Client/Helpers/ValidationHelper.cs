using System.Net.Mail;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Checks of what the user types before it is sent to the service.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>True for a single address of the form name@domain, without a display name.</summary>
        public static bool IsValidEmailAddress(string address)
        {
            return !string.IsNullOrWhiteSpace(address)
                && MailAddress.TryCreate(address, out var parsed)
                && parsed.Address == address
                && parsed.Host.Contains('.');
        }
    }
}
