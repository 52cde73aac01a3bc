/*
 * Extends a text field so that each key release, after the base handling, invokes an optional
 * parameterless callback.
 */
namespace 놆
{
	using System;
	using AppKit;
	using Foundation;

	[Register("CustomTextField")]
	public class CustomTextField : NSTextField
	{
		public CustomTextField(IntPtr handle)
			: base(handle)
		{
		}

		public KeyUpHandler KeyReleased;
		
		public override void KeyUp(NSEvent theEvent)
		{
			base.KeyUp(theEvent);
			KeyReleased?.Invoke();
		}

		public delegate void KeyUpHandler();
	}
}
