using System;
using System.Linq;
using System.Text;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Display forms of values typed or shown in the user interface.
    /// </summary>
    public static class FormattingHelper
    {
        private const int RemoteSupportIdGroupLength = 3;

        /// <summary>
        /// Groups the digits of a remote-support ID by three: "123456789" and "123 45 6789" give
        /// "123 456 789", "1234" gives "123 4". caretPosition is a caret inside id;
        /// newCaretPosition is the same place inside the formatted text, after the same number of
        /// digits. False, with id unchanged, when id is empty or holds anything but digits and
        /// spaces.
        /// </summary>
        public static bool TryFormatRemoteSupportId(string id, int caretPosition, out string formatted, out int newCaretPosition)
        {
            formatted = id;
            newCaretPosition = caretPosition;
            if (string.IsNullOrWhiteSpace(id) || id.Any(c => !char.IsDigit(c) && c != ' '))
            {
                return false;
            }

            string digits = new string(id.Where(char.IsDigit).ToArray());
            var builder = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                if (i > 0 && i % RemoteSupportIdGroupLength == 0)
                {
                    builder.Append(' ');
                }
                builder.Append(digits[i]);
            }
            formatted = builder.ToString();

            int digitsBeforeCaret = id.Take(Math.Clamp(caretPosition, 0, id.Length)).Count(char.IsDigit);
            newCaretPosition = digitsBeforeCaret == 0 ? 0 : digitsBeforeCaret + (digitsBeforeCaret - 1) / RemoteSupportIdGroupLength;
            return true;
        }
    }
}
