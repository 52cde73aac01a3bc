// Stand-in for Apple's AppKit framework (Xamarin.Mac): the enumerations the program uses.
using System;

namespace AppKit
{
    public enum NSTextAlignment { Left = 0, Right = 1, Center = 2 }

    public enum NSImageScale { ProportionallyDown = 0, None = 2 }

    public enum NSCellImagePosition { ImageLeft = 2, ImageAbove = 5 }

    public enum NSCellStateValue { Off = 0, On = 1 }

    public enum NSEventType : ulong
    {
        LeftMouseDown = 1, LeftMouseUp = 2, RightMouseDown = 3, RightMouseUp = 4, MouseMoved = 5, LeftMouseDragged = 6,
        RightMouseDragged = 7, KeyDown = 10, KeyUp = 11, FlagsChanged = 12,
        ScrollWheel = 22, OtherMouseDown = 25, OtherMouseUp = 26, OtherMouseDragged = 27
    }

    [Flags]
    public enum NSEventModifierMask : ulong
    {
        AlphaShiftKeyMask = 1 << 16, ShiftKeyMask = 1 << 17, ControlKeyMask = 1 << 18, AlternateKeyMask = 1 << 19, CommandKeyMask = 1 << 20
    }

    public enum NSModalResponse : long { Cancel = 0, OK = 1 }

    [Flags]
    public enum NSDragOperation : ulong { None = 0, Copy = 1 }

    public enum NSAlertStyle { Warning = 0, Informational = 1, Critical = 2 }

    public enum NSAlertButtonReturn { Second = 1001 }

    public enum NSBorderType { LineBorder = 1 }

    public enum NSBoxType { NSBoxCustom = 4 }

    public enum NSWindowButton { CloseButton = 0 }

    [Flags]
    public enum NSTrackingAreaOptions
    {
        MouseEnteredAndExited = 0x01,
        MouseMoved = 0x02,
        ActiveInKeyWindow = 0x20,
        InVisibleRect = 0x200
    }

    [Flags]
    public enum NSWindowStyle { Borderless = 0, Titled = 1, Closable = 2, Resizable = 8 }

    public enum NSBackingStore { Buffered = 2 }

    public enum NSWindowTitleVisibility { Hidden = 1 }

    public enum NSWindowLevel { Floating = 3, PopUpMenu = 101 }
}
