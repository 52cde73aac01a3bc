// Stand-in for Apple's CoreImage framework (Xamarin.Mac): only names the images the program passes on.
namespace CoreImage
{
    public class CIImage : Foundation.NSObject
    {
        CIImage(string name) { Name = name; }

        public string Name { get; }

        public static CIImage WhiteImage { get; } = new CIImage("white");
    }
}
