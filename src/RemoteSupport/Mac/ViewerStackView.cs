/*
 * Stack view that takes keyboard focus and turns key events into KeyboardEventArgs raised through
 * OnKeyboardEvent. Ordinary key downs carry the modifiers, key code, characters and caps-lock
 * state. Command+v is intercepted as a paste event before key equivalents are handled further. A
 * Command press and release with no key in between is reported as one key-down event for the
 * Command key code; any key down or key equivalent in between cancels it.
 */
using AppKit;
using Common.Client.Models;
using Common.Client.Mac.Extensions;
using Common.Client.Mac.Models;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using Serilog;
using System;
using UniformTypeIdentifiers;

namespace RemoteSupport.Mac
{
    [Register("ViewerStackView")]
    public class ViewerStackView : NSStackView
    {
        /// <summary>
        /// Starts as an empty delegate, so Invoke works even when no handler is attached.
        /// </summary>
        public event EventHandler<KeyboardEventArgs> OnKeyboardEvent = delegate { };
        /// <summary>
        /// Set when Command goes down and cleared by any key down, key equivalent or later flag
        /// change, so only a bare Command tap is still set when Command is released.
        /// </summary>
        bool TryingToSendLeftCommand = false;
        public override bool AcceptsFirstResponder()
        {
            return true;
        }

        public override void FlagsChanged(NSEvent theEvent)
        {
            base.FlagsChanged(theEvent);

            // Only the Command bit is tested. Example: Command down sets the flag; releasing it
            // with no other key sends the Command event; pressing c in between clears the flag, so
            // the release sends nothing.
            if ((theEvent.ModifierFlags & NSEventModifierMask.CommandKeyMask) != 0)
            {
                Log.Debug("Command key down");
                TryingToSendLeftCommand = true;
                return;
            }
                if (TryingToSendLeftCommand)
            {
                Log.Debug("Command key up");
                // Reported as a key down with every modifier false; no matching key-up event is
                // raised.
                var e = new KeyboardEventArgs()
                {
                    IsDown = true,
                    Control = false,
                    Shift = false,
                    Alt = false,
                    Command = false,
                    Code = (int)KeyCode.kVK_Command,
                    Input = "\u0011",
                    IsKeyLocked = false
                }; ;
                OnKeyboardEvent.Invoke(this, e);
            }
            TryingToSendLeftCommand = false;
        }

        public override bool PerformKeyEquivalent(NSEvent theEvent)
        {
            TryingToSendLeftCommand = false;
            // Matches only a key down with Command whose characters are exactly "v"; returning
            // false leaves the key equivalent unhandled, so it still travels on to other
            // responders.
            if (theEvent.Type.Equals(NSEventType.KeyDown) && (theEvent.ModifierFlags & NSEventModifierMask.CommandKeyMask) != 0 && theEvent.CharactersIgnoringModifiers.Equals("v"))
            {
                var e = new KeyboardEventArgs()
                {
                    IsDown = true,
                    Control = false,
                    Shift = false,
                    Alt = false,
                    Command = true,
                    Code = 0,
                    Input = theEvent.CharactersIgnoringModifiers,
                    IsKeyLocked = false
                };
                Log.Debug("Paste shortcut received");
                OnKeyboardEvent.Invoke(this, e);
                return false;
            }
            else
            {
                return base.PerformKeyEquivalent(theEvent);
            }
        }

        public override void KeyDown(NSEvent e)
        {
            TryingToSendLeftCommand = false;
            if (OnKeyboardEvent != null)
            {
                // Modifier states come from the event flags, Code is the hardware key code, Input
                // is the characters ignoring modifiers, and IsKeyLocked is the caps-lock bit;
                // base.KeyDown is not called, so the key does not continue up the responder chain.
                var args = new KeyboardEventArgs()
                {
                    IsDown = true,
                    Control = e.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask),
                    Shift = e.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask),
                    Alt = e.ModifierFlags.HasFlag(NSEventModifierMask.AlternateKeyMask),
                    Command = e.ModifierFlags.HasFlag(NSEventModifierMask.CommandKeyMask),
                    Code = e.KeyCode,
                    Input = e.CharactersIgnoringModifiers,
                    IsKeyLocked = e.ModifierFlags.HasFlag(NSEventModifierMask.AlphaShiftKeyMask)
                };
                Log.Debug("KeyDown event : " + args.ToString());
                OnKeyboardEvent.Invoke(this, args);
            }
        }

        public ViewerStackView(IntPtr handle) : base(handle)
        {
            initialize();
        }

        [Export("initWithCoder:")]
        public ViewerStackView(NSCoder coder) : base(coder)
        {
            initialize();
        }

        void initialize()
        {
        }
    }
}
