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
        public virtual void KeyDown(NSEvent theEvent) { }
        public virtual void FlagsChanged(NSEvent theEvent) { }
        public virtual bool PerformKeyEquivalent(NSEvent theEvent) => false;
        public virtual bool AcceptsFirstResponder() => false;
        public virtual void MouseEntered(NSEvent theEvent) { }
        public virtual void MouseExited(NSEvent theEvent) { }
        public virtual void MouseMoved(NSEvent theEvent) { }
        public virtual void MouseDown(NSEvent theEvent) { }
        public virtual void MouseUp(NSEvent theEvent) { }
        public virtual void MouseDragged(NSEvent theEvent) { }
        public virtual void RightMouseDown(NSEvent theEvent) { }
        public virtual void RightMouseUp(NSEvent theEvent) { }
        public virtual void RightMouseDragged(NSEvent theEvent) { }
        public virtual void OtherMouseDown(NSEvent theEvent) { }
        public virtual void OtherMouseUp(NSEvent theEvent) { }
        public virtual void OtherMouseDragged(NSEvent theEvent) { }
        public virtual void ScrollWheel(NSEvent theEvent) { }
    }

    /// <summary>A mouse or key event, made by the stand-in's callers with MouseEvent or KeyEvent.</summary>
    public class NSEvent : NSObject
    {
        public NSEventType Type { get; private set; }
        public CGPoint LocationInWindow { get; private set; }
        public NSEventModifierMask ModifierFlags { get; private set; }
        public ushort KeyCode { get; private set; }
        public string CharactersIgnoringModifiers { get; private set; } = string.Empty;
        public nfloat DeltaY { get; private set; }
        public bool IsDirectionInvertedFromDevice { get; private set; }

        public static NSEvent MouseEvent(NSEventType type, CGPoint location, NSEventModifierMask flags, double time, nint wNum, NSObject context, nint eNum, nint cCount, float pressure) =>
            new NSEvent { Type = type, LocationInWindow = location, ModifierFlags = flags };

        public static NSEvent KeyEvent(NSEventType type, CGPoint location, NSEventModifierMask flags, double time, nint wNum, NSObject context, string keys, string ukeys, bool isARepeat, ushort code) =>
            new NSEvent { Type = type, LocationInWindow = location, ModifierFlags = flags, CharactersIgnoringModifiers = ukeys, KeyCode = code };

        /// <summary>A scroll-wheel event with its vertical delta.</summary>
        public static NSEvent ScrollEvent(CGPoint location, NSEventModifierMask flags, nfloat deltaY) =>
            new NSEvent { Type = NSEventType.ScrollWheel, LocationInWindow = location, ModifierFlags = flags, DeltaY = deltaY };
    }

    public class NSCursor : NSObject
    {
        public static NSCursor PointingHandCursor { get; } = new NSCursor();
    }

    public class NSTrackingArea : NSObject
    {
        public NSTrackingArea(CGRect rect, NSTrackingAreaOptions options, NSObject owner, NSDictionary userInfo)
        {
        }
    }

    public class NSFont : NSObject
    {
        NSFont(nfloat size) { PointSize = size; }

        public nfloat PointSize { get; }

        public static NSFont SystemFontOfSize(nfloat fontSize) => new NSFont(fontSize);
        public static NSFont BoldSystemFontOfSize(nfloat fontSize) => new NSFont(fontSize);
    }
}
