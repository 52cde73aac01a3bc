// Stand-in for Apple's Foundation framework (Xamarin.Mac): plain in-memory objects, no Objective-C runtime.
using System;
using System.Globalization;
using CoreGraphics;

namespace Foundation
{
    public class NSValue : NSObject
    {
        public CGRect CGRectValue { get; private set; }

        public static NSValue FromCGRect(CGRect rect) => new NSValue { CGRectValue = rect };
    }

    public class NSNumber : NSValue
    {
        readonly double value;

        NSNumber(double value) { this.value = value; }
        public NSNumber(int value) : this((double)value) { }
        public NSNumber(nint value) : this((double)value) { }

        public static explicit operator NSNumber(byte value) => new NSNumber(value);
        public static explicit operator NSNumber(nint value) => new NSNumber(value);

        public static NSNumber FromBoolean(bool value) => new NSNumber(value ? 1 : 0);
        public static NSNumber FromInt32(int value) => new NSNumber(value);
        public static NSNumber FromInt64(long value) => new NSNumber(value);
        public static NSNumber FromFloat(float value) => new NSNumber(value);
        public static NSNumber FromDouble(double value) => new NSNumber(value);

        public static explicit operator NSNumber(int value) => FromInt32(value);
        public static explicit operator NSNumber(bool value) => FromBoolean(value);

        public bool BoolValue => value != 0;
        public int Int32Value => (int)value;

        public static explicit operator int(NSNumber number) => (int)number.value;

        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
        public override bool Equals(NSObject other) => other is NSNumber n && n.value == value;
        public override bool Equals(object obj) => obj is NSNumber n && n.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }
}
