/*
 * A tab view item that AppKit can create by its registered name from a native handle; it adds no
 * behaviour of its own.
 */
using System;

namespace RemoteSupport.Mac.Components
{
    #region Using Directives

    using AppKit;

    using Foundation;

    #endregion

    [Register("MainTabViewItem")]
    public class MainTabViewItem : NSTabViewItem
    {
        #region Public Constructors and Destructors

        public MainTabViewItem(IntPtr handle) : base(handle)
        {
        }

        #endregion
    }
}
