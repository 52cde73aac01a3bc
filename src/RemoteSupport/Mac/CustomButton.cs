using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// A plain button of the customization page.
    /// </summary>
    [Register("CustomButton")]
    public class CustomButton : NSButton
    {
        public CustomButton(IntPtr handle) : base(handle)
        {
        }
    }
}
