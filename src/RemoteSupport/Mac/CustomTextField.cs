/*
 * Text field that calls an optional callback after each key release, once the base key-up handling
 * has run.
 */
using AppKit;
using Foundation;
using System;

namespace RemoteSupport.Mac
{
    [Register("CustomTextField")]
    public class CustomTextField : NSTextField
    {
        public CustomTextField(IntPtr handle) : base(handle) { }

        public delegate void OnKeyUpCallback();

        public OnKeyUpCallback KeyUpCallback;


        public override void KeyUp(NSEvent theEvent)
        {
            base.KeyUp(theEvent);
            KeyUpCallback?.Invoke();
        }
    }
}
