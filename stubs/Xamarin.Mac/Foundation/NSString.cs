// Stand-in for Apple's Foundation framework (Xamarin.Mac): plain in-memory objects, no Objective-C runtime.
using System;

namespace Foundation
{
    public class NSString : NSObject, AppKit.INSPasteboardWriting
    {
        readonly string value;

        public NSString(string str) { value = str ?? string.Empty; }

        public static implicit operator string(NSString str) => str?.value;
        public static explicit operator NSString(string str) => str == null ? null : new NSString(str);

        public override string ToString() => value;
        public override bool Equals(object obj) => obj is NSString other && other.value == value;
        public override bool Equals(NSObject other) => other is NSString s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public static bool operator ==(NSString a, NSString b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(NSString a, NSString b) => !(a == b);
    }
}
