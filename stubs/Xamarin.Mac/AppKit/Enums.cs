// Stand-in for Apple's AppKit framework (Xamarin.Mac): the enumerations the program uses.
using System;

namespace AppKit
{
    public enum NSTextAlignment { Left = 0, Right = 1, Center = 2, Justified = 3, Natural = 4 }

    public enum NSImageScale { ProportionallyDown = 0, AxesIndependently = 1, None = 2, ProportionallyUpOrDown = 3 }

    public enum NSCellImagePosition { NoImage = 0, ImageOnly = 1, ImageLeft = 2, ImageRight = 3, ImageBelow = 4, ImageAbove = 5, ImageOverlaps = 6, ImageLeading = 7, ImageTrailing = 8 }

    public enum NSCellStateValue { Mixed = -1, Off = 0, On = 1 }

    public enum NSEventType : ulong
    {
        LeftMouseDown = 1, LeftMouseUp = 2, RightMouseDown = 3, RightMouseUp = 4, MouseMoved = 5, LeftMouseDragged = 6,
        RightMouseDragged = 7, MouseEntered = 8, MouseExited = 9, KeyDown = 10, KeyUp = 11, FlagsChanged = 12,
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

    public enum NSAlertButtonReturn { First = 1000, Second = 1001, Third = 1002 }

    public enum NSBorderType { NoBorder = 0, LineBorder = 1, BezelBorder = 2, GrooveBorder = 3 }

    public enum NSBoxType { NSBoxPrimary = 0, NSBoxSeparator = 2, NSBoxCustom = 4 }

    public enum NSWindowButton { CloseButton = 0, MiniaturizeButton = 1, ZoomButton = 2 }

    [Flags]
    public enum NSTrackingAreaOptions
    {
        MouseEnteredAndExited = 0x01,
        MouseMoved = 0x02,
        ActiveInKeyWindow = 0x20,
        InVisibleRect = 0x200
    }



    [Flags]
    public enum NSWindowStyle { Borderless = 0, Titled = 1, Closable = 2, Miniaturizable = 4, Resizable = 8 }

    public enum NSBackingStore { Retained = 0, Nonretained = 1, Buffered = 2 }

    public enum NSWindowTitleVisibility { Visible = 0, Hidden = 1 }

    public enum NSWindowLevel { Normal = 0, Floating = 3, ModalPanel = 8, PopUpMenu = 101, ScreenSaver = 1000 }
}
