/*
 * Viewer window carrying its connection info, a Guid assigned once at creation, and its own
 * notification center, so notifications posted for one viewer reach only that window's observers
 * rather than the app-wide default center.
 */
using System;
using AppKit;
using Common.Client.Models;
using Foundation;

namespace RemoteSupport.Mac
{
    [Register("ViewerWindow")]
    public class ViewerWindow : NSWindow
    {
        private ConnectionInfo info;
        public ConnectionInfo Info { get { return info; } set { info = value; } }

        public Guid ControllerGuid { get; private set; } = Guid.NewGuid();
        public readonly NSNotificationCenter ViewerNotificationCenter = new NSNotificationCenter();
        public ViewerWindow(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public ViewerWindow(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
