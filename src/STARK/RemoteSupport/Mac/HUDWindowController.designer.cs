using Foundation;

namespace STARK.RemoteSupport.Mac
{
    [Register ("HUDWindowController")]
    partial class HUDWindowController
    {
        void ReleaseDesignerOutlets ()
        {
        }
    }
}
