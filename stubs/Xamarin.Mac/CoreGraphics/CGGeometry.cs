// Stand-in for Apple's CoreGraphics framework (Xamarin.Mac): plain geometry values.
namespace CoreGraphics
{
    public struct CGPoint
    {
        public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
        public CGPoint(double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
        public nfloat X { get; set; }
        public nfloat Y { get; set; }
        public static readonly CGPoint Empty = default;
        public bool IsEmpty => X == 0 && Y == 0;
        public override string ToString() => $"{{{X}, {Y}}}";
    }

    public struct CGSize
    {
        public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
        public CGSize(double width, double height) { Width = (nfloat)width; Height = (nfloat)height; }
        public nfloat Width { get; set; }
        public nfloat Height { get; set; }
        public static readonly CGSize Empty = default;
        public override string ToString() => $"{{{Width}, {Height}}}";
    }

    public struct CGRect
    {
        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { X = x; Y = y; Width = width; Height = height; }
        public CGRect(double x, double y, double width, double height) : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
        public CGRect(CGPoint location, CGSize size) : this(location.X, location.Y, size.Width, size.Height) { }
        public nfloat X { get; set; }
        public nfloat Y { get; set; }
        public nfloat Width { get; set; }
        public nfloat Height { get; set; }
        public CGPoint Location { get => new CGPoint(X, Y); set { X = value.X; Y = value.Y; } }
        public CGSize Size { get => new CGSize(Width, Height); set { Width = value.Width; Height = value.Height; } }
        public nfloat Right => X + Width;
        public nfloat Bottom => Y + Height;
        public bool Contains(CGPoint point) => point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;
        public override string ToString() => $"{{{X}, {Y}, {Width}, {Height}}}";
    }

    /// <summary>A bitmap's size; the stand-in keeps no pixels.</summary>
    public class CGImage
    {
        public CGImage(nint width, nint height) { Width = width; Height = height; }
        public nint Width { get; }
        public nint Height { get; }
    }

    public enum CGConstantColor { Clear }

    /// <summary>A colour as red, green, blue and alpha components from 0 to 1.</summary>
    public class CGColor
    {
        public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) { }
        public CGColor(CGConstantColor color) { }
    }
}
