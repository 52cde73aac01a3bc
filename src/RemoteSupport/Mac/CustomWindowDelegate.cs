/*
 * Window delegate whose close decision can be set at runtime: WindowShouldClose returns the
 * ShouldCloseDel result, or true when no callback is set, so windows close by default.
 */
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    [Register("CustomWindowDelegate")]
    public class CustomWindowDelegate : NSWindowDelegate
    {
        public delegate bool ShouldCloseDelegate();
        public ShouldCloseDelegate ShouldCloseDel;

        public CustomWindowDelegate() { }
        public override bool WindowShouldClose(NSObject sender)
        {
            bool result = true;
            if (ShouldCloseDel != null)
            {
                result = ShouldCloseDel();
            }
            return result;
        }
    }
}
