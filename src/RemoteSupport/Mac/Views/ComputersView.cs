/*
 * A view AppKit can create by its registered name. Both constructors run Initialize, which
 * currently contains no code.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Views
{
    [Register("ComputersView")]
    public class ComputersView : NSView
    {
        #region Constructors

        public ComputersView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        /// <summary>
        /// This is the initializer used when the view is loaded from an interface file.
        /// </summary>
        [Export("initWithCoder:")]
        public ComputersView(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        #endregion
        void Initialize()
        {
        }
    }
}
