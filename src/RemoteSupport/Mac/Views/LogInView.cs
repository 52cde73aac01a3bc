/*
 * A view that AppKit can instantiate by name. Both constructors run the empty Initialize method.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Views
{
    [Register("LogInView")]
    public class LogInView : NSView
    {
        #region Constructors

        public LogInView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        /// <summary>
        /// initWithCoder: is the path AppKit takes when decoding the view from an interface file.
        /// </summary>
        [Export("initWithCoder:")]
        public LogInView(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        #endregion
        void Initialize()
        {
        }
    }
}
