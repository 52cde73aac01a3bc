/*
 * A view registered by name so that AppKit can instantiate it. The native-handle and coder
 * constructors both call Initialize, which is empty.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Views
{
    [Register("RemoteComputerAccessView")]
    public class RemoteComputerAccessView : NSView
    {
        #region Constructors

        public RemoteComputerAccessView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        /// <summary>
        /// AppKit invokes initWithCoder: while decoding the view from an interface file.
        /// </summary>
        [Export("initWithCoder:")]
        public RemoteComputerAccessView(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        #endregion
        void Initialize()
        {
        }
    }
}
