// Stand-in for Apple's MobileCoreServices framework (Xamarin.Mac): the uniform type identifiers the program names.
using Foundation;

namespace MobileCoreServices
{
    public static class UTType
    {
        public static readonly NSString Image = new NSString("public.image");
    }
}
