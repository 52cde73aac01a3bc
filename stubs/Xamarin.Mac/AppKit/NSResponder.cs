// Stand-in for Apple's AppKit framework (Xamarin.Mac): responders, events, cursors, fonts and tracking areas.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSResponder : NSObject
    {
        public NSResponder() { }
        public NSResponder(IntPtr handle) : base(handle) { }
        public NSResponder(NSCoder coder) : base(coder) { }


        public virtual void KeyUp(NSEvent theEvent) { }
        public virtual void MouseEntered(NSEvent theEvent) { }
        public virtual void MouseExited(NSEvent theEvent) { }
    }

    public class NSEvent : NSObject
    {
    }

    public class NSCursor : NSObject
    {
        public static NSCursor PointingHandCursor { get; } = new NSCursor();
    }

    public class NSTrackingArea : NSObject
    {
        public NSTrackingArea(CGRect rect, NSTrackingAreaOptions options, NSObject owner, NSDictionary userInfo)
        {
            Rect = rect;
            Options = options;
        }

        public CGRect Rect { get; }
        public NSTrackingAreaOptions Options { get; }
    }

    public class NSFont : NSObject
    {
        NSFont(nfloat size, bool bold) { PointSize = size; Bold = bold; }

        public nfloat PointSize { get; }
        public bool Bold { get; }

        public static NSFont SystemFontOfSize(nfloat fontSize) => new NSFont(fontSize, false);
        public static NSFont BoldSystemFontOfSize(nfloat fontSize) => new NSFont(fontSize, true);
    }
}
