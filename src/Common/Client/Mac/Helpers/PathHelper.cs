using Foundation;

namespace Common.Client.Mac.Helpers
{
    /// <summary>
    /// File paths from file URLs.
    /// </summary>
    public static class PathHelper
    {
        private const string FileUrlPrefix = "file://";

        /// <summary>
        /// The URL without its "file://" prefix, still percent-escaped: file:///tmp/My%20Logo.png
        /// gives /tmp/My%20Logo.png.
        /// </summary>
        public static string GetFilePathWithoutPrefix(NSUrl url)
        {
            string text = url.AbsoluteString ?? string.Empty;
            return text.StartsWith(FileUrlPrefix, System.StringComparison.OrdinalIgnoreCase) ? text.Substring(FileUrlPrefix.Length) : text;
        }
    }
}
