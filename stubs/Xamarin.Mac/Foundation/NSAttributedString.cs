// Stand-in for Apple's Foundation framework (Xamarin.Mac): text kept in memory; its attributes are dropped.
using CoreText;

namespace Foundation
{
    public struct NSRange
    {
        public NSRange(nint location, nint length) { Location = location; }
        public nint Location;
    }

    public static class NSStringAttributeKey
    {
        public static readonly NSString Font = new NSString("NSFont");
    }

    public class NSAttributedString : NSObject
    {
        public NSAttributedString(string str) { Value = str ?? string.Empty; }

        /// <summary>Reads UTF-16 HTML (options DocumentType = NSHTML) as its plain text: line breaks kept, tags dropped, entities decoded.</summary>
        public NSAttributedString(NSData data, NSDictionary options, out NSDictionary docAttributes)
        {
            docAttributes = new NSDictionary();
            var text = System.Text.Encoding.Unicode.GetString(data.ToArray());
            if (options?[new NSString("DocumentType")]?.ToString() == "NSHTML")
            {
                text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(
                    System.Text.RegularExpressions.Regex.Replace(text, "<br\\s*/?>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase), "<[^>]*>", string.Empty));
            }
            Value = text;
        }

        public NSAttributedString(string str, CTStringAttributes attributes) : this(str)
        {
        }

        public string Value { get; protected set; }
        public nint Length => Value.Length;

        public override string ToString() => Value;
    }

    public class NSMutableAttributedString : NSAttributedString
    {
        public NSMutableAttributedString(string str) : base(str) { }

        public NSMutableAttributedString(string str, CTStringAttributes attributes) : base(str, attributes) { }

        public NSMutableAttributedString(NSAttributedString other) : base(other?.Value)
        {
        }

        public void AddAttribute(NSString attributeName, NSObject value, NSRange range)
        {
        }

        public void Append(NSAttributedString str)
        {
            Value += str?.Value;
        }

        public void SetString(NSAttributedString str)
        {
            Value = str?.Value ?? string.Empty;
        }
    }
}
