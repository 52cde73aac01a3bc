/*
 * Controller for the viewer window that exposes the window as ViewerWindow and lets callers
 * install a key-up callback on the window's delegate. The parameterless constructor passes a nib
 * name to the base constructor. SetKeyupHandler has effect only after the window and its
 * ViewerWindowControllerDelegate are in place; otherwise the callback is dropped.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using Serilog;
using System;

namespace RemoteSupport
{
    [Register("ViewerWindowController")]
    public class ViewerWindowController : NSWindowController
    {
        public ViewerWindowController(IntPtr handle) : base(handle)
        {

        }

        [Export("initWithCoder:")]
        public ViewerWindowController(NSCoder coder) : base(coder)
        {

        }

        public ViewerWindowController() : base(a.bn.뇞())
        {

        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        /// <summary>
        /// Hides the base property with a cast, which throws if the window is not a ViewerWindow.
        /// </summary>
        public new ViewerWindow Window => (ViewerWindow)base.Window;

        /// <summary>
        /// Replaces any earlier callback. With no window it logs and returns, and with a delegate
        /// of another type it does nothing.
        /// </summary>
        public void SetKeyupHandler(ViewerWindowControllerDelegate.ProcessKeyUp callback)
        {
            if (Window == null)
            {
                Log.Debug(a.bn.놞());
                return;
            }

            var delegateCls = Window.Delegate as ViewerWindowControllerDelegate;
            if (delegateCls != null)
            {
                delegateCls.ProcessKeyUpCallback = callback;
            }
        }
    }
}
