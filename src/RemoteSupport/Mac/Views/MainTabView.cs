/*
 * A tab view registered by name for AppKit to create from a native handle. The constructor calls
 * Initialize, which is empty.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Views
{
    [Register("MainTabView")]
    public class MainTabView : NSTabView
    {
        #region Constructors

        public MainTabView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        void Initialize()
        {
        }
        #endregion
    }
}
