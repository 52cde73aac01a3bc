/*
 * A view registered with the Objective-C runtime under its class name. Both constructors route
 * through Initialize, whose body is empty.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Views
{
    [Register("EditYourInformationView")]
    public class EditYourInformationView : NSView
    {
        #region Constructors

        public EditYourInformationView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        /// <summary>
        /// AppKit uses initWithCoder: to build the view while unarchiving an interface file.
        /// </summary>
        [Export("initWithCoder:")]
        public EditYourInformationView(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        #endregion
        void Initialize()
        {
        }
    }
}
