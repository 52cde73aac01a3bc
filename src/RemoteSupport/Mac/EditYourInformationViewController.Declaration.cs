using AppKit;
using System.Security.Cryptography;
using Common;
using Common.Client.Mac;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Registered name must match the class name in the interface files.
    /// </summary>
    public partial class EditYourInformationViewController : NSViewController
    {
    }
}
