/*
 * Builds one chat line as an attributed string for display. CreateLine HTML-encodes the username
 * and content and wraps the sections chosen by the bold preference in the strong open and close
 * strings. It then puts the whole line in a span string that sets its color and font size, and
 * lets TransformLinkToATag rewrite URLs and email addresses. The static constructor builds the
 * option dictionary that every conversion to NSAttributedString reads.
 */
using AppKit;
using Common.Client.Mac.Extensions;
using Foundation;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace RemoteSupport.Mac.Helpers
{
    public static class ChatHelper
    {

        /// <summary>
        /// Chooses what CreateLine wraps in the strong strings. UsernameOnly and ContentOnly wrap
        /// one section, All wraps the whole line including the separator, and None wraps nothing.
        /// </summary>
        public enum BoldPreference
        {
            None,
            UsernameOnly,
            ContentOnly,
            All
        };

        /// <summary>
        /// Built once in the static constructor and passed as the options to every
        /// NSAttributedString created in CreateLine.
        /// </summary>
        private static NSDictionary _optionDictionary;

        static ChatHelper()
        {
            Dictionary<string, string> hashTable = new Dictionary<string, string>();
            hashTable.Add(Strings.NSDictionary_ChatLine_key, Strings.NSDictionary_ChatLine_value);
            _optionDictionary = hashTable.ToNSDictionary();
        }

        public static NSAttributedString CreateLine(NSColor color, string content, string username = "", BoldPreference boldPreference = BoldPreference.None, int pxFontWidth = 12)
        {
            string preResult = string.Empty;
            string nameFormat = Strings._printfunc_f_s;
            // The name section is always built, even with an empty username, so each line carries
            // the current time formatted with chat_hour_format.
            string nameSection = string.Format(nameFormat, DateTime.Now.ToString(Strings.chat_hour_format), WebUtility.HtmlEncode(username));
            // Bold is skipped for an empty username or empty content, so no empty strong pair is
            // produced.
            if (!string.IsNullOrEmpty(username) && BoldPreference.UsernameOnly.Equals(boldPreference))
            {
                nameSection = Strings._strong_open_tag + nameSection + Strings._strong_close_tag;
            }
            string messageSection = WebUtility.HtmlEncode(content);
            if (!string.IsNullOrEmpty(content) && BoldPreference.ContentOnly.Equals(boldPreference))
            {
                messageSection = Strings._strong_open_tag + messageSection + Strings._strong_close_tag;
            }
            // The separator goes in only when there is a username, so a line without one runs
            // straight from the name section into the content.
            if (!string.IsNullOrEmpty(username))
            {
                messageSection = Strings.chat_username_message_separator + messageSection;
            }
            preResult = nameSection + messageSection;

            if (BoldPreference.All.Equals(boldPreference))
            {
                preResult = Strings._strong_open_tag + preResult + Strings._strong_close_tag;
            }
            preResult = preResult + Strings.chat_end_of_line_separator;
            color = color.UsingColorSpace(NSColorSpace.GenericRGBColorSpace);
            // After conversion to generic RGB each component lies between 0 and 1. For example, r
            // = 0.5 gives Math.Floor(127.5) = 127.
            color.GetRgba(out nfloat r, out nfloat g, out nfloat b, out nfloat a);

            string colorString = string.Format(Strings.chat_rgb, Math.Floor((r * 255)), Math.Floor((g * 255)), Math.Floor((b * 255)));
            preResult = string.Format(Strings.printf_span_color_font_message, colorString, pxFontWidth.ToString(), preResult);
            // Links are converted last, after encoding, wrapping and the span, so the patterns run
            // over the finished line.
            preResult = TransformLinkToATag(preResult);
            // The line is encoded as UTF-16 bytes before it is parsed into an attributed string.
            var data = NSData.FromString(preResult, NSStringEncoding.Unicode);

            return new NSAttributedString(data, _optionDictionary, out var dict);
        }


        /// <summary>
        /// The URL pattern runs first and the email pattern then runs on its output, so the email
        /// replacement sees text that already holds the URL replacements.
        /// </summary>
        public static string TransformLinkToATag(string inputText)
        {
            string regexURL = Strings.chat_http_url_regex;
            string replaceURL = Strings.http_a_tag_link;
            string transformedText = Regex.Replace(inputText, regexURL, replaceURL);

            string regexEmail = Strings.chat_email_regex;
            string replaceEmail = Strings.email_a_tag_link;
            transformedText = Regex.Replace(transformedText, regexEmail, replaceEmail);

            return transformedText;
        }
    }
}
