// Stand-in for Apple's CoreText framework (Xamarin.Mac): text attributes kept as plain values.
using CoreGraphics;

namespace CoreText
{
    public enum CTUnderlineStyle
    {
        None = 0,
        Single = 1
    }

    public class CTStringAttributes
    {
        public CGColor ForegroundColor { get; set; }
        public CTUnderlineStyle? UnderlineStyle { get; set; }
    }
}
