namespace RemoteSupport.Mac.Components
{
    #region Using Directives

    using System;

    using AppKit;

    using Foundation;

    #endregion

    /// <summary>
    /// Button drawn over a gradient background; it shows a title and an image like a plain button.
    /// </summary>
    [Register("GradientButton")]
    public class GradientButton : NSButton
    {
        public GradientButton(IntPtr handle)
            : base(handle)
        {
        }
    }
}
