using AppKit;
using Common.Client.Models;
using CoreGraphics;
using Foundation;
using System;

namespace RemoteSupport
{
    [Register("ViewerWindow")]
    public class ViewerWindow : NSWindow
    {
        /// <summary>
        /// Each window instance gets a fresh id, which stays fixed for its lifetime.
        /// </summary>
        private Guid _controllerId = Guid.NewGuid();
        public Guid ControllerGuid { get => _controllerId; private set => _controllerId = value; }

        /// <summary>
        /// This notification center belongs to the window, so notifications posted on it reach only
        /// observers of this window and not other viewer windows.
        /// </summary>
        public readonly NSNotificationCenter _localNotificationCenter = new NSNotificationCenter();

        /// <summary>
        /// ObjCRuntime.Class.ThrowNo... 에러가 발생하면 반드시 생성자를 만들어줘야한다.
        /// </summary>
        /// <param name="handle"></param>
        public ViewerWindow(IntPtr handle) : base(handle)
        {

        }

        /// <summary>
        /// ObjCRuntime.Class.ThrowNo... 에러가 발생하면 반드시 생성자를 만들어줘야한다.
        /// </summary>
        /// <param name="coder"></param>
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
