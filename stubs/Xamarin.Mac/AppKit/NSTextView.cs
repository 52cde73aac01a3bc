// Stand-in for Apple's AppKit framework (Xamarin.Mac): text views keep their text in memory; scroll views only hold them.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSTextView : NSText
    {
        public NSTextView() { }
        public NSTextView(IntPtr handle) : base(handle) { }

        public NSTextContainer TextContainer { get; } = new NSTextContainer();
        public NSLayoutManager LayoutManager { get; } = new NSLayoutManager();
    }

    public class NSTextContainer : NSObject
    {
    }

    /// <summary>Lays nothing out: no glyph lies in any rectangle.</summary>
    public class NSLayoutManager : NSObject
    {
        public NSRange GlyphRangeForBoundingRect(CGRect bounds, NSTextContainer container) => new NSRange(0, 0);
    }

    public class NSScrollView : NSView
    {
        public NSScrollView() { }
        public NSScrollView(IntPtr handle) : base(handle) { }
    }
}
