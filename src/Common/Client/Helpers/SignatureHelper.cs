using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Signatures of requests to the central service, made with this installation's key.
    /// </summary>
    public static class SignatureHelper
    {
        /// <summary>The HMAC-SHA256 of the UTF-8 text under the UTF-8 key, in lowercase hexadecimal.</summary>
        public static string ComputeHmacSha256(string data, string key)
        {
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key ?? string.Empty));
            return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(data))).ToLowerInvariant();
        }
    }
}
