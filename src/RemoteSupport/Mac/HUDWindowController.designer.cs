// WARNING
// 
// This file has been generated automatically by Xamarin Studio Community to
// store outlets and actions made in the Xcode designer. If it is removed, they
// will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;

namespace RemoteSupport.Mac
{
	[Register ("HUDWindowController")]
	partial class HUDWindowController
	{
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
