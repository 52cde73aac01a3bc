using AppKit;
using Common;
using Common.Client.Mac;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Changing the registered string breaks loading from interface files that reference it.
    /// </summary>
    public partial class RegisterViewController : NSViewController
    {
    }
}
