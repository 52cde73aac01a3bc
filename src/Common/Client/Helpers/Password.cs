using System.Security.Cryptography;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Generates the passwords a supporter types in to reach this computer.
    /// </summary>
    public static class Password
    {
        /// <summary>Upper-case letters and digits, the characters a password contains by default.</summary>
        private const string DefaultCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>A random password of that many characters.</summary>
        public static string Generate(int length)
        {
            return RandomNumberGenerator.GetString(DefaultCharacters, length);
        }
    }
}
