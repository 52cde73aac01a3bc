/*
 * Builds a borderless 300 by 200 window at (100, 100) that holds a centred, read-only, transparent
 * label with a fixed message, and makes it this controller's window.
 */
using AppKit;
using RemoteSupport.Mac.Windows;
using CoreGraphics;

namespace RemoteSupport.Mac.Controllers
{
	public class OverlayWindowController : NSWindowController
	{
		public OverlayWindowController() : base()
		{
			var overlayWindow = new OverlayWindow(new CGRect(100, 100, 300, 200), 
				NSWindowStyle.Borderless, NSBackingStore.Buffered, false);
			this.Window = overlayWindow;

			// 10 + 280 + 10 = 300 and 10 + 180 + 10 = 200, so the label leaves a 10-point margin
			// on every side.
			var textField = new NSTextField(new CGRect(10, 10, 280, 180))
			{
				StringValue = "This window appears on top of all other applications. ...\n\nClick Stop Sharing to Exit.",
				Alignment = NSTextAlignment.Center,
				BackgroundColor = NSColor.Clear,
				Editable = false,
				Bordered = false
			};
			overlayWindow.ContentView.AddSubview(textField);
		}
	}
}
