// Stand-in for Apple's AppKit framework (Xamarin.Mac): a colour is its RGBA components.
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        NSColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
        {
            RedComponent = red;
            GreenComponent = green;
            BlueComponent = blue;
            AlphaComponent = alpha;
        }

        public nfloat RedComponent { get; }
        public nfloat GreenComponent { get; }
        public nfloat BlueComponent { get; }
        public nfloat AlphaComponent { get; }

        public CGColor CGColor => new CGColor(RedComponent, GreenComponent, BlueComponent, AlphaComponent);

        public static NSColor FromRgba(byte red, byte green, byte blue, byte alpha) => new NSColor(red / 255f, green / 255f, blue / 255f, alpha / 255f);
        public static NSColor FromRgba(int red, int green, int blue, int alpha) => new NSColor(red / 255f, green / 255f, blue / 255f, alpha / 255f);
        public static NSColor FromCalibratedRgb(nfloat red, nfloat green, nfloat blue) => Normalised(red, green, blue);
        public static NSColor FromCalibratedWhite(nfloat white, nfloat alpha) => new NSColor(white, white, white, alpha);

        /// <summary>Components above 1 are clamped, as AppKit does.</summary>
        static NSColor Normalised(nfloat red, nfloat green, nfloat blue) =>
            new NSColor(nfloat.Min(red, 1), nfloat.Min(green, 1), nfloat.Min(blue, 1), 1);

        /// <summary>Colours are kept as RGB, so every colour space gives the colour itself.</summary>
        public NSColor UsingColorSpace(NSColorSpace space) => this;

        public void GetRgba(out nfloat red, out nfloat green, out nfloat blue, out nfloat alpha)
        {
            red = RedComponent;
            green = GreenComponent;
            blue = BlueComponent;
            alpha = AlphaComponent;
        }

        public static NSColor Red { get; } = new NSColor(1, 0, 0, 1);
        public static NSColor Black { get; } = new NSColor(0, 0, 0, 1);
        public static NSColor Clear { get; } = new NSColor(0, 0, 0, 0);

        public override bool Equals(NSObject other) => other is NSColor c && c.RedComponent == RedComponent && c.GreenComponent == GreenComponent && c.BlueComponent == BlueComponent && c.AlphaComponent == AlphaComponent;
        public override bool Equals(object obj) => obj is NSObject o && Equals(o);
        public override int GetHashCode() => (RedComponent, GreenComponent, BlueComponent, AlphaComponent).GetHashCode();

        public override string ToString() => $"rgba({(int)(RedComponent * 255)},{(int)(GreenComponent * 255)},{(int)(BlueComponent * 255)},{AlphaComponent:0.##})";
    }

    public class NSColorSpace : NSObject
    {
        public static NSColorSpace GenericRGBColorSpace { get; } = new NSColorSpace();
    }
}
