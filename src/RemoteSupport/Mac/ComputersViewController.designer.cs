// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;
using ObjCRuntime;
using AppKit;
using RemoteSupport.Mac.Views;
using WebKit;

namespace RemoteSupport.Mac
{
	partial class ComputersViewController : NSViewController, IWKScriptMessageHandler
	{
	}
}
