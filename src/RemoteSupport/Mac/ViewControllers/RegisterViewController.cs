/*
 * Declares a macOS view controller whose behavior comes entirely from NSViewController.
 */
using Common.Client.UI.ViewControllers;
using AppKit;
using System.Runtime.CompilerServices;
using Client.Common.Enums;
using Common.Client;
using Foundation;
using RemoteSupport.Mac;
using static Common.Client.UI.Views.MessageBox;
using Common.Common;

namespace RemoteSupport.Mac.ViewControllers
{
    /// <summary>
    /// Storyboards and the Objective-C runtime find this class by its registered name.
    /// </summary>
    [Register("RegisterViewController")]
    public class RegisterViewController : NSViewController
    {
    }
}
