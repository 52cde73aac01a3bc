/*
 * Builds NSAttributedStrings by wrapping text in HTML that carries a font color and size, then
 * having AppKit parse that HTML. The color is converted to generic RGB, and each component is
 * scaled to 0 to 255 and floored before being formatted into the markup. The markup then passes
 * through two regex replacements and is encoded as Unicode NSData. StyleMessage also HTML-encodes
 * the user and text, prefixes a formatted current time with the user, and applies bold according
 * to BoldPreference.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    public static class SyntaxHighlightedStyler
    {
        private enum BoldPreference
        {
            None, UsernameOnly, ContentOnly, All
        }

        private static readonly NSColor defaultColor;
        private static NSDictionary documentAttributes;

        public static NSAttributedString StyleText(NSColor color, string text, int fontSize = 12)
        {
            var html = text + a.bn.놙놐();
            var rgbColor = color.UsingColorSpace(NSColorSpace.GenericRGBColorSpace);

            // Example: a red component of 0.5 gives Math.Floor(127.5) = 127. The alpha value is
            // discarded.
            rgbColor.GetRgba(out var red, out var green, out var blue, out _);
            var rgb = string.Format(a.bn.놙놔(), Math.Floor(red * 255), Math.Floor(green * 255), Math.Floor(blue * 255));
            html = string.Format(a.bn.놙뇗(), rgb, fontSize.ToString(), html);

            html = ApplyDefaults(html);
            var data = NSData.FromString(html, NSStringEncoding.Unicode);
            return new NSAttributedString(data, documentAttributes, out _);
        }

        private static NSAttributedString StyleMessage(NSColor color, string text, string user = "", BoldPreference bold = BoldPreference.None, int fontSize = 12)
        {
            var html = string.Empty;
            // Encoding happens before any markup is added, so characters such as < in a user name
            // or message show literally instead of becoming tags.
            user = WebUtility.HtmlEncode(user);
            text = WebUtility.HtmlEncode(text);
            var datetime = string.Format(a.bn.놙놟(), DateTime.Now.ToString(a.bn.녳뇪()), user);

            if (!String.IsNullOrEmpty(user) && BoldPreference.UsernameOnly.Equals(bold))
                datetime = a.bn.놙놶() + datetime + a.bn.놙뇇();

            var content = text;
            if (!String.IsNullOrEmpty(text) && BoldPreference.ContentOnly.Equals(bold))
                content = a.bn.놙놶() + text + a.bn.놙뇇();

            if (!String.IsNullOrEmpty(user))
                content = a.bn.녳뇫() + text;

            html = datetime + content;

            // All wraps the combined time, user and content, on top of whatever the earlier bold
            // steps produced.
            if (BoldPreference.All.Equals(bold))
                html = a.bn.놙놶() + html + a.bn.놙뇇();

            html += a.bn.놙놐();

            var rgbColor = color.UsingColorSpace(NSColorSpace.GenericRGBColorSpace);

            rgbColor.GetRgba(out var red, out var green, out var blue, out _);
            var rgb = string.Format(a.bn.놙놔(), Math.Floor(red * 255), Math.Floor(green * 255), Math.Floor(blue * 255));
            html = string.Format(a.bn.놙뇗(), rgb, fontSize.ToString(), html);

            html = ApplyDefaults(html);
            var data = NSData.FromString(html, NSStringEncoding.Unicode);
            return new NSAttributedString(data, documentAttributes, out _);
        }

        /// <summary>
        /// The two replacements run in sequence, and the second works on the output of the first,
        /// so its pattern also sees any text the first one inserted.
        /// </summary>
        private static string ApplyDefaults(string input)
        {
            var pattern = a.bn.놙뇙();
            var replacement = a.bn.놙녰();

            var result = Regex.Replace(input, pattern, replacement);

            pattern = a.bn.놙놦();
            replacement = a.bn.놙녹();
            result = Regex.Replace(result, pattern, replacement);

            return result;
        }
    }
}
