/*
 * Declares a static helper class and a macOS view controller that inherits all its behavior from
 * NSViewController.
 */
using Common.Client.UI.ViewControllers;
using AppKit;
using System.Runtime.CompilerServices;
using Client.Common.Enums;
using Common.Client.Contracts;
using Client.Common.Contracts.ViewControllers;
using Common.Client;
using Client.Common;
using Foundation;
using RemoteSupport.Mac;
using static Common.Client.UI.Views.MessageBox;
using Common.Common;

namespace RemoteSupport.Mac.ViewControllers
{
    static public class ViewControllerHelpers
    {
    }


    /// <summary>
    /// Registered under this Objective-C name so interface files can instantiate it.
    /// </summary>
    [Register("LogInViewController")]
    public class LogInViewController : NSViewController
    {
    }
}
