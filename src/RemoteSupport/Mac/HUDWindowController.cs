namespace RemoteSupport.Mac
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;
    
	public partial class HUDWindowController : NSWindowController
	{
		#region Constructors
		
		// Called when created from unmanaged code
		public HUDWindowController (IntPtr handle) : base (handle)
		{
		}
		
		// Call to load from the XIB/NIB file
		public HUDWindowController () : base ()
		{
		}
		
		#endregion

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			// Non-opaque window with a 60% white background lets the session show through the
			// overlay.
			Window!.IsOpaque = false;

			Window.BackgroundColor = NSColor.FromCalibratedWhite (1.0f, 0.6f);

			// Floating level keeps the overlay above normal windows.
			Window.Level = NSWindowLevel.Floating;
		}
	}
}
