using AppKit;
using Common.Client.Mac;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Register exposes this name to Objective-C; interface files find it by this string.
    /// </summary>
    [Register("LicenseViewController")]
    public partial class LicenseViewController : NSViewController
    {
    }
}
