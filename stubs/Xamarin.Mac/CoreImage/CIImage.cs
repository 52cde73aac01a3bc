// Stand-in for Apple's CoreImage framework (Xamarin.Mac): the image the program passes on.
namespace CoreImage
{
    public class CIImage : Foundation.NSObject
    {
        public static CIImage WhiteImage { get; } = new CIImage();
    }
}
