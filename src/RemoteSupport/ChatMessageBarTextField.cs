/*
 * Text field that logs and then invokes ProcessChatTextHandler when a key with code 36 or 76 is
 * released while Shift is not held. With Shift held, or for any other key, the release does
 * nothing here.
 */
using AppKit;
using Foundation;
using Serilog;
using System;

namespace RemoteSupport
{
    [Register("ChatMessageBarTextField")]
    public class ChatMessageBarTextField : NSTextField
    {
        public ChatMessageBarTextField(IntPtr handle) : base(handle)
        {

        }

        public delegate void ProcessChatTextValue();
        /// <summary>
        /// Null until the owner assigns it; the null-conditional invoke in KeyUp makes an
        /// unassigned handler a no-op.
        /// </summary>
        public ProcessChatTextValue ProcessChatTextHandler;

        public override void KeyUp(NSEvent theEvent)
        {
            if (theEvent.KeyCode == 36 || theEvent.KeyCode == 76) {

                if (!theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask))
                {
                    Log.Debug(a.bn.녳());
                    ProcessChatTextHandler?.Invoke();
                }
            }
        }

    }
}
