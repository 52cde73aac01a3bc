/*
 * A view registered so AppKit can create it by name. Both constructors call Initialize, whose body
 * is empty.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Views
{
    [Register("PermissionsView")]
    public class PermissionsView : NSView
    {
        #region Constructors

        public PermissionsView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        /// <summary>
        /// AppKit calls this initializer when unarchiving the view from an interface file.
        /// </summary>
        [Export("initWithCoder:")]
        public PermissionsView(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        #endregion
        void Initialize()
        {
        }
    }
}
