using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Random passwords for the screen sharer.
    /// </summary>
    public static class Password
    {
        private const string Lowercase = "abcdefghijklmnopqrstuvwxyz";
        private const string Uppercase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Numbers = "0123456789";
        private const string SpecialChars = "!#$%&*+-=?@_";

        /// <summary>
        /// A password of length characters taken from the allowed kinds, with at least one of each
        /// required kind that is also allowed. With no kind allowed, numbers are used.
        /// </summary>
        public static string Generate(int length, bool canContainLowercase, bool canContainUppercase, bool canContainNumbers, bool canContainSpecialChars,
            bool mustContainLowercase, bool mustContainUppercase, bool mustContainNumbers, bool mustContainSpecialChars)
        {
            var allowed = new StringBuilder();
            var password = new List<char>();
            void Add(string kind, bool can, bool must)
            {
                if (!can)
                    return;
                allowed.Append(kind);
                if (must)
                    password.Add(kind[RandomNumberGenerator.GetInt32(kind.Length)]);
            }
            Add(Lowercase, canContainLowercase, mustContainLowercase);
            Add(Uppercase, canContainUppercase, mustContainUppercase);
            Add(Numbers, canContainNumbers, mustContainNumbers);
            Add(SpecialChars, canContainSpecialChars, mustContainSpecialChars);
            string pool = allowed.Length > 0 ? allowed.ToString() : Numbers;
            while (password.Count < length)
                password.Add(pool[RandomNumberGenerator.GetInt32(pool.Length)]);
            // The required characters are mixed in at random places.
            for (int i = password.Count - 1; i > 0; i--)
            {
                int j = RandomNumberGenerator.GetInt32(i + 1);
                (password[i], password[j]) = (password[j], password[i]);
            }
            return new string(password.ToArray());
        }
    }
}
