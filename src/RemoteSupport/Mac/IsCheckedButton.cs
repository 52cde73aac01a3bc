using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Side menu button that is checked (On) or unchecked by the program.
    /// </summary>
    [Register("IsCheckedButton")]
    public class IsCheckedButton : ViewerSideMenuButton
    {
        public IsCheckedButton(IntPtr handle) : base(handle)
        {
        }

        public void Mark()
        {
            State = NSCellStateValue.On;
        }

        public void Unmark()
        {
            State = NSCellStateValue.Off;
        }
    }
}
