/*
 * Watches key-up events for either of two key codes and, when Shift is not held, calls the OnEnter
 * callback. A Shift-held press is ignored here, and the key-up is never passed on to the base
 * class.
 */
using System;
using AppKit;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
    [Register ("ChatMessageBarTextField")]
    public class ChatMessageBarTextField : NSTextField
    {
        #region Delegates
        public delegate void OnEnterPressed();
        #endregion
        
        #region Events Handlers
        /// <summary>
        /// Stays null until a listener assigns it, and the call is skipped in that case.
        /// </summary>
        public OnEnterPressed? OnEnter;
        #endregion
        
        #region Initializers
        // Called when created from unmanaged code
        public ChatMessageBarTextField(IntPtr handle) : base (handle)
        { }
        #endregion
        
        public override void KeyUp(NSEvent theEvent)
        {
            if (theEvent.KeyCode == 36 || theEvent.KeyCode == 76)
            {
                if(!theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask))
                {
                    Log.Debug("[ENTER]");
                    OnEnter?.Invoke();
                }
            }
        }
    }
}
