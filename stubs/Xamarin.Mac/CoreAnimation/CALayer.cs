// Stand-in for Apple's CoreAnimation framework (Xamarin.Mac): a layer only keeps its background colour.
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public CGColor BackgroundColor { get; set; }
    }
}
