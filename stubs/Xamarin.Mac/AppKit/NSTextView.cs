// Stand-in for Apple's AppKit framework (Xamarin.Mac): text views keep their text in memory; scroll views only hold them.
using System;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public class NSTextStorage : NSMutableAttributedString
    {
        public NSTextStorage() : base(string.Empty) { }
    }

    public class NSTextView : NSView
    {
        public NSTextView() { }
        public NSTextView(IntPtr handle) : base(handle) { }
        public NSTextView(NSCoder coder) : base(coder) { }

        public NSTextStorage TextStorage { get; } = new NSTextStorage();
        public NSTextContainer TextContainer { get; } = new NSTextContainer();

        /// <summary>The text shown; setting it replaces the text storage's contents.</summary>
        public string Value
        {
            get => TextStorage.Value;
            set
            {
                TextStorage.SetString(new NSAttributedString(value));
            }
        }

        public string String => Value;

        public void ScrollRangeToVisible(NSRange range) { }
    }

    public class NSTextContainer : NSObject
    {
        public CoreGraphics.CGSize ContainerSize { get; set; }
        public bool WidthTracksTextView { get; set; }
    }

    public class NSClipView : NSView
    {
        public NSClipView() { }
        public NSClipView(IntPtr handle) : base(handle) { }
    }

    public class NSScrollView : NSView
    {
        public NSScrollView() { }
        public NSScrollView(IntPtr handle) : base(handle) { }

        public CoreGraphics.CGSize ContentSize => Frame.Size;
    }
}
