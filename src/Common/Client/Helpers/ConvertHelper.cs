using System.Globalization;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Numbers turned into text for people.
    /// </summary>
    public static class ConvertHelper
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>Bytes in the largest unit that keeps the number at least 1, e.g. 1536 gives "1.5 KB".</summary>
        public static string ConvertNbBytesIntoReadableString(long nbBytes)
        {
            double value = nbBytes;
            int unit = 0;
            while (value >= 1024 && unit < Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return value.ToString(unit == 0 ? "0" : "0.#", CultureInfo.InvariantCulture) + " " + Units[unit];
        }
    }
}
