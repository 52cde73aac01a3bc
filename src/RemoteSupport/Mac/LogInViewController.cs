using AppKit;
using Common; 
using Common.Client.Mac;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Interface files look this class up by the registered string, not the C# name.
    /// </summary>
    [Register("LogInViewController")]
    public partial class LogInViewController : NSViewController
    {
    }
}
